/*
 * Score-goal level with a timer: Listen stores the game state, resets the score, subscribes to
 * score changes and starts the timer, and reaching needScores reports the level finished. Unlisten
 * removes the subscription and stops the timer, so Listen must run before it, because Unlisten
 * uses the stored state.
 */
using VallaTra.Game;
using VallaTra.Utils;
using UnityEngine;

namespace VallaTra.Data.Levels
{
    [CreateAssetMenu(fileName = "Level Scores Time Data", menuName = "Data/Level Data/ Level Time ", order = 4)]
    public class LevelScoresTime : Level
    {
        [SerializeField]
        private float time;

        [SerializeField]
        private int needScores;

        /// <summary>
        /// Shown read-only in the inspector and updated on every score change, so GetLevelInfo
        /// reports live progress.
        /// </summary>
        [ReadOnly]
        [SerializeField]
        private int currentScores;

        private GameState state;

        public override void Listen(GameState state)
        {
            this.state = state;

            currentScores = 0;

            state.LevelScoresChanged += OnScoresChanged;
            state.StartTimer(time, false);
        }

        /// <summary>
        /// Also stops the timer, so it cannot fire after the level ends.
        /// </summary>
        public override void Unlisten()
        {
            state.LevelScoresChanged -= OnScoresChanged;
            state.StopTimer();
        }

        private void OnScoresChanged(int newScores)
        {
            currentScores = newScores;

            // With needScores 10, a change to 9 does nothing and a change to 10 finishes the
            // level; every later change at or above 10 calls LevelFinished again.
            if (newScores >= needScores)
            {
                state.LevelFinished();
            }
        }

        public override bool RefreshGameInfo
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// For example, the localized "scores" text followed by ": 4/10".
        /// </summary>
        public override string GetLevelInfo()
        {
            return Singleton<LocalizationService>.Instance.GetTextByKey("scores") +
                ": "
                + currentScores
                + "/"
                + needScores;
        }
    }
}
