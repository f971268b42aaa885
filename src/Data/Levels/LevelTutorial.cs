/*
 * Tutorial level asset whose hooks do nothing: Listen and Unlisten attach nothing to the game
 * state, GetLevelInfo gives no text, and RefreshGameInfo reports false.
 */
using VallaTra.Game;
using VallaTra.Utils;
using UnityEngine;

namespace VallaTra.Data.Levels
{
    [CreateAssetMenu(fileName = "Level Tutorial Data", menuName = "Data/Level Data/ Level Tutorial ", order = 1)]
    public class LevelTutorial : Level
    {
        private GameState state;

        public override void Listen(GameState state)
        {
        }

        private void OnTutorialFinished()
        {
        }

        public override void Unlisten()
        {
        }

        public override string GetLevelInfo()
        {
            return string.Empty;
        }

        /// <summary>
        /// False, which matches the constant empty info text.
        /// </summary>
        public override bool RefreshGameInfo
        {
            get
            {
                return false;
            }
        }
    }
}
