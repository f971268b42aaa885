/*
 * Counts BotKill events from the GameState given to Listen, either all kills or only those of one
 * named kind, and raises the achievement when the count reaches needAchievementVal. Unlisten
 * removes the handler.
 */
using VallaTra.Data.Achievement;
using VallaTra.Game;
using UnityEngine;

namespace VallaTra.Data.Achievement
{
    [CreateAssetMenu(fileName = "Achievement Data", menuName = "Data/Achievement Data/Achievement Kill ", order = 1)]
    public class AchievementKilled : Achievement
    {
        /// <summary>
        /// When set, only kills whose reported name equals specialName count; otherwise every kill
        /// counts.
        /// </summary>
        [SerializeField] private bool needSpecialName;
        [SerializeField] private string specialName;
        private GameState state;

        public override void Listen(GameState state)
        {
            this.state = state;
            state.BotKill += IncrementVal;
        }

        private void IncrementVal(string name)
        {
            if (needSpecialName && specialName == name)
            {
                achievementVal++;
            }
            else if (!needSpecialName)
            {
                achievementVal++;
            }

            // The check runs on every kill, even one that did not count, but it only fires once
            // the value meets the need and completed is still false.
            if (achievementVal >= needAchievementVal && !completed)
            {
                AchievementAchieved();
                completed = true;
            }
        }

        public override void Unlisten()
        {
            if (state != null)
            {
                state.BotKill -= IncrementVal;
                state = null;
            }
        }
    }
}
