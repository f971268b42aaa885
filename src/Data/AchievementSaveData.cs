/*
 * Stores and restores achievement progress by position in AchievementData.achievements. Save
 * copies each achievement's acquired flag, value and completed flag into a serializable array.
 * Load writes them back to the live assets by the same index. LoadDefault resets every achievement
 * to zero and unclaimed. Because the match is by index, reordering the achievements array links
 * saved entries to different achievements.
 */
using VallaTra.Data.Achievement;
using VallaTra.Utils;
using UnityEngine;

namespace VallaTra.Data
{
    [System.Serializable]
    public class AchievementSaveData : ISavable
    {
        [System.Serializable]
        private class AchieveSave
        {
            public bool acquired;
            public int value;
            public bool completed;

            public AchieveSave(bool acquired, int value, bool completed)
            {
                this.acquired = acquired;
                this.value = value;
                this.completed = completed;
            }
        }

        private bool achievementTutorFinished;
        private AchieveSave[] achieveSavings;

        /// <summary>
        /// Reads the live asset from the GameData singleton on each access, so Load, LoadDefault
        /// and Save all act on the current achievement list.
        /// </summary>
        public AchievementData Data
        {
            get
            {
                return GameData.Instance.achievementData;
            }
        }

        public void Load()
        {
            Data.achievementTutorialFinished = achievementTutorFinished;
            int achCount = Data.achievements.Length;
            for (int i = 0; i < achieveSavings.Length; i++)
            {
                // Saved entries beyond the current list are ignored. For example, with 6 saved and
                // 5 achievements, the sixth entry is dropped. Achievements with no saved entry
                // keep their current values.
                if (achCount > i)
                {
                    Data.achievements[i].achievementVal = achieveSavings[i].value;
                    Data.achievements[i].acquired = achieveSavings[i].acquired;
                    Data.achievements[i].completed = achieveSavings[i].completed;
                }
            }
        }

        public void LoadDefault()
        {
            Data.achievementTutorialFinished = false;
            for (int i = 0; i < Data.achievements.Length; i++)
            {
                Data.achievements[i].achievementVal = 0;
                Data.achievements[i].acquired = false;
                Data.achievements[i].completed = false;
            }
        }

        public void Save()
        {
            // A new array is built on every save, so its length always matches the achievement
            // count at that moment.
            achieveSavings = new AchieveSave[Data.achievements.Length];
            for (int i = 0; i < Data.achievements.Length; i++)
            {
                achieveSavings[i] = new AchieveSave(Data.achievements[i].acquired, Data.achievements[i].achievementVal, Data.achievements[i].completed);
            }
        }
    }
}
