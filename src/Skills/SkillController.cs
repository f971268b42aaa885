/*
 * Forwards experience either to the Player character, cached from SkillData in Start, or to any
 * character passed in.
 */
using VallaTra.Data;
using VallaTra.Utils;
using UnityEngine;

namespace VallaTra.Skills
{
    public class SkillController : MonoBehaviour
    {
        private SkillData skills;
        private SkillData.CharacterSkills playerSkills;

        private void Start()
        {
            skills = Singleton<GameData>.Instance.skillData;
            // Cached once, so AddXpToPlayer needs Start to have run and a Player entry to exist at
            // that time.
            playerSkills = skills.GetPlayerStats();
        }

        public void AddXpToPlayer(int xpPoints) {
            playerSkills.AddXp(xpPoints);
        }

        public void AddXpToCharacter(SkillData.CharacterSkills character, int xpPoints) {
            character.AddXp(xpPoints);
        }
    }
}
