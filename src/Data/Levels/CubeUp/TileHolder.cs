namespace VallaTra.Data.Levels.CubeUp
{
    using UnityEngine;

    /// <summary>
    /// Part of the CubeUp mini-game: the holder of the tiles, in the order the cube climbs them.
    /// GameManager calls Init when a round starts.
    /// </summary>
    public class TileHolder : MonoBehaviour
    {
        public TileController[] tiles;

        private GameManager gameManager;

        private void Awake()
        {
            gameManager = GetComponentInParent<GameManager>();
        }

        /// <summary>
        /// Readies this part for a new round: the first tile is lit.
        /// </summary>
        public void Init()
        {
            LightNext();
        }

        /// <summary>
        /// Lights only the tile after the last one tapped; after the top tile the climb goes on from
        /// the first.
        /// </summary>
        public void LightNext()
        {
            TileController next = tiles[(gameManager.lastTileTapped + 1) % tiles.Length];

            for (int i = 0; i < tiles.Length; i++)
            {
                tiles[i].SetLit(tiles[i] == next);
            }

            gameManager.spawner.TileLit(next);
        }
    }
}
