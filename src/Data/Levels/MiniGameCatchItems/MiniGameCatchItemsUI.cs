/*
 * Text readouts for the catch game: a timer and a "caught/needed" counter that reads straight from
 * the game's fields. Init must run first, because the counter reads the stored game.
 */
using VallaTra.Game;
using UnityEngine;
using UnityEngine.UI;

namespace VallaTra.Data.Levels.MiniGameCatchItems
{
    public class MiniGameCatchItemsUI : MonoBehaviour
    {
        [SerializeField]
        private Text correctTargetsText;

        [SerializeField]
        private Text timer;

        private MiniGameCatchItems game;

        internal void Init(MiniGameCatchItems game, GameTime time)
        {
            this.game = game;

            RefreshTimer(time);
            RefreshTargetsInfo();
        }

        internal void RefreshTimer(GameTime gameTime)
        {
            timer.text = gameTime.ToString();
        }

        internal void RefreshTargetsInfo()
        {
            // For example, "4/10" after four catches when ten are needed.
            correctTargetsText.text = game.currentCorrectTargets + "/" + game.needCorrectTargets;
        }
    }
}
