/*
 * Asset that holds the home's tutorial flag and its list of buyable improvements, each a named
 * stat bonus of one type with a price and a bought flag.
 */
using System;
using System.Linq;
using UnityEngine;

namespace VallaTra.Data.Home
{
    [CreateAssetMenu(fileName = "Home Data", menuName = "Data/Home Data", order = 3)]
    public class HomeData : ScriptableObject
    {
        public bool homeTutorialFinished;
        public Improvement[] improvements;
        public enum ImprovementType
        {
            Speed, Attack, Swim, Energy,  Life
        }

        /// <summary>
        /// Sums improveValue over the bought entries of the given type: bought Speed +2 and +3 give
        /// 5, and no match gives 0.
        /// </summary>
        public int GetAllValueBonusesOfImprovement(ImprovementType type)
        {
            return improvements.Where(i => i.type == type && i.bought == true).Sum(i => i.improveValue);
        }

        [Serializable]
        public class Improvement
        {
            public string name;
            public ImprovementType type;
            public int improveValue;
            public bool bought;
            public int price;
        }
    }
}
