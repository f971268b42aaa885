/*
 * Text readouts for the tap game: a timer and two counters read through the game's properties, one
 * for lives left over total lives and one for hits over the goal. Init must run first, because the
 * counters read the stored game.
 */
using VallaTra.Game;
using UnityEngine;
using UnityEngine.UI;

namespace VallaTra.Data.Levels
{
    public class MiniGameTapIconUI : MonoBehaviour
    {
        [SerializeField]
        private Text wrongTargetsText;

        [SerializeField]
        private Text correctTargetsText;

        [SerializeField]
        private Text timer;

        private MiniGameTapIcon game;

        internal void Init(MiniGameTapIcon miniGameTapIcon, GameTime time)
        {
            game = miniGameTapIcon;

            RefreshTimer(time);
            RefreshTargetsInfo();
        }

        internal void RefreshTimer(GameTime gameTime)
        {
            timer.text = gameTime.ToString();
        }

        internal void RefreshTargetsInfo()
        {
            // For example, "2/3" after one wrong tap with three lives.
            wrongTargetsText.text =  game.CurrentLifes + "/" + game.Lifes;
            correctTargetsText.text = game.CurrentCorrectTargets + "/" + game.NeedCorrectTargets;
        }
    }
}
