/*
 * Race goal: the level finishes on the first PointReached event from GameState, and the lose text
 * comes from a localization key. state is protected so LevelRaceTime can stop its timer on the
 * same GameState.
 */
using UnityEngine;
using VallaTra.Game;
using VallaTra.Utils;

namespace VallaTra.Data.Levels
{
    [CreateAssetMenu(fileName = "Level Race", menuName = "Data/Level Data/Level Race ", order = 10)]
    public class LevelRace : Level
    {
        [SerializeField] private string shortDescriptionLocalizationKey;
        [SerializeField] private string loseMessage;
        protected GameState state;

        public override void Listen(GameState state)
        {
            this.state = state;
            state.PointReached += OnPointReached;
        }

        /// <summary>
        /// Any reached point finishes the level; checkpoints are not counted.
        /// </summary>
        private void OnPointReached()
        {
            state.LevelFinished();
        }

        public override void Unlisten()
        {
            state.PointReached -= OnPointReached;
        }

        public override bool RefreshGameInfo => true;

        public override string GetLevelInfo()
        {
            return Singleton<LocalizationService>.Instance.GetTextByKey(shortDescriptionLocalizationKey);
        }

        public override string GetLoseMessage()
        {
            return Singleton<LocalizationService>.Instance.GetTextByKey(loseMessage);
        }
    }
}
