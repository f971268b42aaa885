/*
 * Base asset for a level goal. A subclass subscribes to GameState events in Listen, tracks
 * progress and calls LevelFinished when done. It raises InfoChanged through LevelInfoChanged so
 * the GetLevelInfo text can refresh, and Unlisten removes the subscriptions.
 */
using VallaTra.Game;
using VallaTra.Utils;
using System;
using UnityEngine;

namespace VallaTra.Data.Levels
{
    public abstract class Level : ScriptableObject
    {
        [Header("General")]
        public string sceneName;
        [Multiline]
        public string description;

        [Header("Statistics")]
        public int startedTimes;
        public int reward;
        public int xpReward;
        
        [Header("Level prefabs")]
        public GameObject[] levelPrefabs;
        public abstract bool RefreshGameInfo { get; }
        public abstract void Listen(GameState state);
        public abstract void Unlisten();
        public abstract string GetLevelInfo();

        public event Action InfoChanged;

        public void LevelInfoChanged()
        {
            if(InfoChanged != null)
            {
                InfoChanged();
            }
        }

        /// <summary>
        /// Empty unless a subclass supplies its own message.
        /// </summary>
        public virtual string GetLoseMessage()
        {
            return string.Empty;
        }
    }
}
