/*
 * Holds the list of characters (the player, consorts and babies) with their level, experience and
 * points in life, energy and attack, plus the experience table for levelling. Experience comes in
 * through AddXp, which may raise the level and grant one skill point, and AddSkillPoint spends a
 * point on one skill. Each change raises an event so that views and stat code can react. Lookup
 * helpers filter the list by character type.
 */
using VallaTra.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


namespace VallaTra.Skills
{
    [CreateAssetMenu(fileName = "Skill Data", menuName="Data/Skill Data", order = 4)]
    public class SkillData : ScriptableObject
    {
        public ObservableList<CharacterSkills> characters;

        private const int MAX_LEVEL_DETERMINED_IN_TABLE = 20;

        /// <summary>
        /// Entry n is the experience needed to leave level n. Characters start at level 1, so the
        /// first step costs 100.
        /// </summary>
        private static int[] LevelXpTable = new int[]
        {
            50, 
            100,
            150,
            225,
            290,
            390,
            500,
            640,
            780,
            1000,
            1200,
            1600,
            1900,
            2300,
            2700,
            3200,
            3800,
            4500,
            5500,
            6900
        };

        public List<CharacterSkills> GetCharsOfType(CharType type)
        {
            return characters.FindAll(t => t.charType == type);
        }

        public CharacterSkills GetPlayerStats() {
            // Returns the first Player entry, or null when there is none.
            return characters.FirstOrDefault(t => t.charType == CharType.Player);
        }
        

        public enum CharType
        {
            Player,
            Consort,
            Baby,
        }

        public enum Gender
        {
            Male,
            Female
        }

        public enum Skill { 
            Life,
            Energy,
            Attack
        }

        /// <summary>
        /// True when the list has no Consort entry.
        /// </summary>
        public bool HasNoCosort => characters.FirstOrDefault(i => i.charType == CharType.Consort) == null;

        [Serializable]
        public class CharacterSkills
        {
            /// <summary>
            /// A new character starts at level 1 with avatar 0, no experience and no points.
            /// </summary>
            public CharacterSkills(string name, CharType type, Gender gender): this(0, name, 0,0,0,0,1,0, type, gender){}

            /// <summary>
            /// Copies every serialized field. The copy's events start empty, so subscribers are not
            /// carried over.
            /// </summary>
            public CharacterSkills(CharacterSkills other) : this(other.avatarNum, other.name, other.skillPointsAvailable, other.skillLifePoints, other.skillAttackPoints,other.skillEnergyPoints, other.level, other.currentXp, other.charType, other.gender) { }

            public CharacterSkills(int avatarNum, string name, int skillAvailable, int skillLife, int skillAttack, int skillEnergy, int level, int currentXp, CharType charType = CharType.Player, Gender gender = Gender.Male) {
                this.avatarNum = avatarNum;
                this.name = name;
                this.skillPointsAvailable = skillAvailable;
                this.skillLifePoints = skillLife;
                this.skillAttackPoints = skillAttack;
                this.skillEnergyPoints = skillEnergy;
                this.level = level;
                this.currentXp = currentXp;
                this.charType = charType;
                this.gender = gender;
            }

            [SerializeField]
            private string name;
            public string Name
            {
                get { return name; }
                set { name = value; }
            }

            [SerializeField]
            private int skillPointsAvailable;

            public event Action<int> LevelChanged;
            public event Action XpChanged;
            public event Action SkillPointsChanged;

            [SerializeField]
            private int skillLifePoints;

            [SerializeField]
            private int skillEnergyPoints;

            [SerializeField]
            private int skillAttackPoints;

            [SerializeField]
            private int level;
            
            public int Level
            {
                get { return level; }
            }

            [SerializeField]
            private int currentXp;

            public CharType charType;
            
            public Gender gender;
            
            public int CurrentXp { get { 
                    return currentXp;
                } 
            }
            
            /// <summary>
            /// Below level 20 the value comes from the table. From there on it grows in steps of the
            /// last entry, so level 20 needs 6900 and level 22 needs 6900 + 2*6900 = 20700.
            /// </summary>
            public int NeedXpForLevelUp {
                get {
                    if (level < MAX_LEVEL_DETERMINED_IN_TABLE) {
                        return LevelXpTable[level];
                    } else {
                        return LevelXpTable[19] + ((level - MAX_LEVEL_DETERMINED_IN_TABLE) * LevelXpTable[19]);
                    }
                }
            }

            public void AddXp(int xp) {
                // Zero or negative amounts are ignored and raise no event.
                if (xp > 0)
                {
                    currentXp += xp;
                    if (currentXp >= NeedXpForLevelUp)
                    {
                        // The threshold is read before level++, so the subtraction uses the
                        // threshold of the level being left.
                        currentXp = currentXp - NeedXpForLevelUp;
                        // One call raises the level at most once: from level 1 with 0 xp, adding
                        // 400 gives level 2 with 300 kept, and that stays at level 2 until another
                        // AddXp runs.
                        level++;
                        skillPointsAvailable++;
                        LevelChanged?.Invoke(level);
                    }
                    XpChanged?.Invoke();
                }
            }

            public int SkillPointsAvailable
            {
                get { return skillPointsAvailable; }
            }

            public int AttackSkillPoints
            {
                get { return skillAttackPoints; }
            }

            public int EnergySkillPoints
            {
                get { return skillEnergyPoints; }
            }

            public int LifeSkillPoints
            {
                get { return skillLifePoints; }
            }

            public int avatarNum;

            public void AddSkillPoint(Skill skill) {
                // Without an available point, nothing changes and no event is raised.
                if (skillPointsAvailable < 1) return;
                switch (skill)
                {
                    case Skill.Life:
                        skillLifePoints++;
                        break;
                    case Skill.Energy:
                        skillEnergyPoints++;
                        break;
                    case Skill.Attack:
                        skillAttackPoints++;
                        break;
                    default:
                        break;
                }
                skillPointsAvailable--;
                SkillPointsChanged?.Invoke();
            }
        }        
    }
}
