/*
 * Save snapshot of how many times each level was started, stored by index in LevelData order.
 */
using VallaTra.Data.Levels;
using System;
using VallaTra.Utils;
using UnityEngine;

namespace VallaTra.Data.Levels
{
    [Serializable]
    public class LevelSaveData : ISavable
    {
        private int[] startedLevels;

        public LevelData Data => Singleton<GameData>.Instance.levelData;

        public void Load()
        {
            // startedLevels is read without a null check, so Load needs an array written by Save;
            // extra saved entries are ignored.
            for (int i = 0; i < Data.Count; i++)
            {
                // Levels added after the save was written start unplayed.
                Data[i].startedTimes = i < startedLevels.Length ? startedLevels[i] : 0;
            }
        }

        public void LoadDefault()
        {
            for (int i = 0; i < Data.Count; i++)
            {
                Data[i].startedTimes = 0;
            }
        }

        public void Save()
        {
            // Rebuilt at the current level count on each save.
            startedLevels = new int[Data.Count];
            for (int i = 0; i < Data.Count; i++)
            {
                startedLevels[i] = Data[i].startedTimes;
            }
        }
    }
}
