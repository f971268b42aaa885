/*
 * Timed version of the item goal. Listen starts a GameState timer with the configured time, and
 * reaching the item count stops that timer before the level finishes.
 */
using VallaTra.Game;
using VallaTra.Utils;
using UnityEngine;

namespace VallaTra.Data.Levels
{
    [CreateAssetMenu(fileName = "Level Item Time Data", menuName = "Data/Level Data/ Level Item Time", order = 2)]
    public class LevelCollectItemsTime : LevelCollectItems
    {
        [SerializeField] private float time;
        [SerializeField] private string loseMessage;

        public override void Listen(GameState state)
        {
            base.Listen(state);
            state.StartTimer(time, false);
        }

        /// <summary>
        /// Repeats the base counting instead of calling it, so StopTimer can run before
        /// LevelFinished.
        /// </summary>
        protected override void OnItemCollected(string item)
        {
            if(item == itemName)
            {
                currentItems++;
                if (currentItems >= needItems)
                {
                    state.StopTimer();
                    state.LevelFinished();
                }
                LevelInfoChanged();
            }
        }

        public override string GetLoseMessage()
        {
            // loseMessage is a localization key.
            return Singleton<LocalizationService>.Instance.GetTextByKey(loseMessage);
        }
    }
}
