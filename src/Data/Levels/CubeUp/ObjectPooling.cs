namespace VallaTra.Data.Levels.CubeUp
{
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Part of the CubeUp mini-game: the pool of reused objects, the coins.
    /// GameManager calls Init when a round starts.
    /// </summary>
    public class ObjectPooling : MonoBehaviour
    {
        public GameObject coinPrefab;

        private readonly List<GameObject> coins = new List<GameObject>();

        /// <summary>
        /// Readies this part for a new round: every coin comes back.
        /// </summary>
        public void Init()
        {
            for (int i = 0; i < coins.Count; i++)
            {
                ReturnCoin(coins[i]);
            }
        }

        /// <summary>
        /// An idle coin, or a new one when all are out.
        /// </summary>
        public GameObject GetCoin()
        {
            GameObject coin = coins.Find(c => !c.activeSelf);

            if (coin == null)
            {
                coin = Instantiate(coinPrefab, transform);
                coins.Add(coin);
            }

            coin.SetActive(true);
            return coin;
        }

        public void ReturnCoin(GameObject coin)
        {
            coin.SetActive(false);
            coin.transform.SetParent(transform, false);
        }
    }
}
