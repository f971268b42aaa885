/*
 * A serializable holder for the memory game's score, combo and timer Text labels. RefreshTimer
 * writes the GameTime's string form into the timer label.
 */
namespace VallaTra.Data.Levels.MemoryGame
{
    using System;
    using VallaTra.Game;
    using UnityEngine;
    using UnityEngine.UI;

    [Serializable]
    public class GUI
    {
        [Tooltip("Show player scores")]
        public Text showScore;
        [Tooltip("Show player combo")]
        public Text showCombo;
        public Text timer;

        /// <summary>
        /// Refreshes the timer.
        /// </summary>
        /// <param name="gameTime">Game time.</param>
        internal void RefreshTimer(GameTime gameTime)
        {
            this.timer.text = gameTime.ToString();
        }
    }
}
