namespace VallaTra.Data.Levels.CubeUp
{
    using UnityEngine;

    /// <summary>
    /// Part of the CubeUp mini-game: the coin and power-up spawner. Every coinEveryTiles-th lit
    /// tile gets a coin from the pool, which the cube takes when it lands there.
    /// GameManager calls Init when a round starts.
    /// </summary>
    public class CoinPowerSpawner : MonoBehaviour
    {
        public int coinEveryTiles = 2;

        private GameManager gameManager;

        /// <summary>
        /// The coin waiting on the lit tile, if that tile has one.
        /// </summary>
        private GameObject coin;

        private void Awake()
        {
            gameManager = GetComponentInParent<GameManager>();
        }

        /// <summary>
        /// Readies this part for a new round: no coin is waiting (the pool takes them all back).
        /// </summary>
        public void Init()
        {
            coin = null;
        }

        /// <summary>
        /// Puts a coin on the newly lit tile when the step it stands for is a coin step. Example:
        /// with coinEveryTiles 2, the 2nd, 4th, 6th... step has one.
        /// </summary>
        public void TileLit(TileController tile)
        {
            if ((gameManager.currentScore + 1) % coinEveryTiles == 0)
            {
                coin = gameManager.pool.GetCoin();
                coin.transform.SetParent(tile.transform, false);
            }
        }

        /// <summary>
        /// The cube landed on the lit tile: its coin, if any, counts and goes back to the pool.
        /// </summary>
        public void CubeLanded()
        {
            if (coin != null)
            {
                gameManager.coins++;
                gameManager.pool.ReturnCoin(coin);
                coin = null;
            }
        }
    }
}
