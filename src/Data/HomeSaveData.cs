/*
 * Save snapshot for the home. Save copies the tutorial flag and each improvement's bought flag out
 * of the live HomeData, and Load or LoadDefault writes them back. Bought flags are matched to
 * improvements by array index, so the order of HomeData.improvements must stay the same between
 * saves.
 */
using VallaTra.Data.Home;
using VallaTra.Utils;
using System;
using UnityEngine;

namespace VallaTra.Data
{
    [Serializable]
    public class HomeSaveData : ISavable
    {
        private bool homeTutorialFinished;
        private bool[] boughtImprovements;

        public HomeData Data => Singleton<GameData>.Instance.homeData;

        public void Load()
        {
            Data.homeTutorialFinished = homeTutorialFinished;
            // Improvements added after the save was written start unbought.
            LoadArray(ref boughtImprovements, Data.improvements);
        }

        public void LoadDefault()
        {
            Data.homeTutorialFinished = false;
            // An all-false array makes LoadArray clear every bought flag.
            boughtImprovements = new bool[Data.improvements.Length];
            LoadArray(ref boughtImprovements, Data.improvements);
        }

        public void Save()
        {
            homeTutorialFinished = Data.homeTutorialFinished;
            SaveArray(ref boughtImprovements, Data.improvements);
        }

        private void SaveArray(ref bool[] saveArray, HomeData.Improvement[] arrayToBeSaved)
        {
            // Rebuilt at the current improvement count each time.
            saveArray = new bool[arrayToBeSaved.Length];
            for (int i = 0; i < arrayToBeSaved.Length; i++)
            {
                saveArray[i] = arrayToBeSaved[i].bought;
            }
        }

        private void LoadArray(ref bool[] loadedArray, HomeData.Improvement[] arrayToLoadInfoInto)
        {
            for (int i = 0; i < arrayToLoadInfoInto.Length; i++)
            {
                // A null array or a missing index counts as unbought: saved [true, false] with
                // three improvements gives true, false, false.
                arrayToLoadInfoInto[i].bought = loadedArray != null && i < loadedArray.Length && loadedArray[i];
            }
        }
    }
}
