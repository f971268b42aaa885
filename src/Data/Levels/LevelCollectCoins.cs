/*
 * Goal met after a set number of coins is picked, counted from GameState's CoinPicked events.
 */
using VallaTra.Game;
using VallaTra.Utils;
using UnityEngine;

namespace VallaTra.Data.Levels
{
    [CreateAssetMenu(fileName = "Level Coin Data", menuName = "Data/Level Data/ Level Coin ", order = 2)]
    public class LevelCollectCoins : Level
    {
        [SerializeField] private int needCoins;
        [ReadOnly]
        [SerializeField] private int currentCoins;
        private GameState state;

        /// <summary>
        /// Resets the count on each start. Listen must run before Unlisten, which uses the stored
        /// state.
        /// </summary>
        public override void Listen(GameState state)
        {
            this.state = state;
            currentCoins = 0;
            state.CoinPicked += OnCoinPicked;
        }

        public override void Unlisten()
        {
            state.CoinPicked -= OnCoinPicked;
        }

        private void OnCoinPicked()
        {
            currentCoins++;
            // With needCoins 3, the third coin finishes the level; with needCoins 0, the level
            // still waits for one coin.
            if(currentCoins >= needCoins)
            {
                state.LevelFinished();
            }
        }

        public override bool RefreshGameInfo => true;

        public override string GetLevelInfo()
        {
            // Reads as "coins: 2/3", with the label localized.
            return Singleton<LocalizationService>.Instance.GetTextByKey("coins") + ": " + currentCoins + "/" + needCoins;
        }
    }
}
