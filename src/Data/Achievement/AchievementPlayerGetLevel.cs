/*
 * Follows the player's level from the skill data and raises the achievement when the level reaches
 * needAchievementVal. Listen checks the current level at once, so a player already at the target
 * level completes it without waiting for a level change.
 */
using VallaTra.Game;
using VallaTra.Skills;
using UnityEngine;

namespace VallaTra.Data.Achievement
{
    [CreateAssetMenu(fileName = "Achievement Data", menuName = "Data/Achievement Data/Achievement Player Get Level ", order = 5)]
    public class AchievementPlayerGetLevel : Achievement
    {
        private SkillData.CharacterSkills skills;

        public override void Listen(GameState state)
        {
            skills = GameData.Instance.skillData.GetPlayerStats();
            skills.LevelChanged += IncrementVal;
            IncrementVal(skills.Level);
        }

        /// <summary>
        /// The argument is not used; the value is read from skills.Level each time. For a need of
        /// 5, reaching level 5 fires once, and completed blocks any later level.
        /// </summary>
        private void IncrementVal(int lvl)
        {
            achievementVal = skills.Level;
            if (skills.Level >= needAchievementVal && !completed)
            {
                AchievementAchieved();
                completed = true;
            }
        }

        public override void Unlisten()
        {
            if (skills != null)
            {
                skills.LevelChanged -= IncrementVal;
                skills = null;
            }
        }
    }
}
