namespace VallaTra.Data.Levels.CubeUp
{
    using UnityEngine;

    /// <summary>
    /// Part of the CubeUp mini-game: the tile's detector of the cube.
    /// GameManager calls Init when a round starts.
    /// </summary>
    public class TileDetectCude : MonoBehaviour
    {
        private GameManager gameManager;

        /// <summary>
        /// This tile's place among the holder's tiles.
        /// </summary>
        private int tileIndex;

        private void Awake()
        {
            gameManager = GetComponentInParent<GameManager>();
        }

        /// <summary>
        /// Readies this part for a new round: the tile's place in the climb is looked up.
        /// </summary>
        public void Init()
        {
            tileIndex = System.Array.IndexOf(gameManager.tileHolder.tiles, GetComponent<TileController>());
        }

        /// <summary>
        /// The cube landed here: one more point, this is the last tile tapped, its coin is taken,
        /// the next tile is lit, and the mission is checked last.
        /// </summary>
        public void CubeLanded()
        {
            gameManager.currentScore++;
            gameManager.lastTileTapped = tileIndex;
            gameManager.spawner.CubeLanded();
            gameManager.tileHolder.LightNext();
            gameManager.guiManager.Refresh();
            gameManager.missions.CheckScore();
        }
    }
}
