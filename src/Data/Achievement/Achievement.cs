using VallaTra.Game;
using System;
using UnityEngine;

namespace VallaTra.Data.Achievement
{
    /// <summary>
    /// Base of every achievement asset. A kind counts its own event into achievementVal once
    /// Listen has been called, and calls AchievementAchieved when it reaches needAchievementVal.
    /// completed means the target was reached; acquired means the reward was claimed.
    /// achievementName and description are localization keys.
    /// </summary>
    public abstract class Achievement : ScriptableObject
    {
        public string achievementName;
        public string description;
        public Sprite sprite;
        public int reward;
        public int achievementVal;
        public int needAchievementVal;
        public bool completed;
        public bool acquired;

        public event Action<Achievement> Achieved;

        protected void AchievementAchieved()
        {
            Achieved?.Invoke(this);
        }

        public abstract void Listen(GameState state);

        public abstract void Unlisten();
    }
}
