/*
 * Ordered list of level assets with an indexer and a count. LevelSaveData stores start counts in
 * this order, so reordering shifts the saved values. An index outside the array throws.
 */
using UnityEngine;

namespace VallaTra.Data.Levels
{
    [CreateAssetMenu(fileName = "Level Data", menuName = "Data/Level Data", order = 4)]
    public class LevelData : ScriptableObject
    {
        public Level[] levels;

        public Level this[int index]
        {
            get
            {
                return levels[index];
            }
        }

        public int Count
        {
            get
            {
                return levels.Length;
            }
        }

    }
}
