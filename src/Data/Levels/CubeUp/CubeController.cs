namespace VallaTra.Data.Levels.CubeUp
{
    using System.Collections;
    using UnityEngine;

    /// <summary>
    /// Part of the CubeUp mini-game: the player's cube. A tap on the lit tile makes it jump there;
    /// a tap on any other tile ends the round.
    /// GameManager calls Init when a round starts.
    /// </summary>
    public class CubeController : MonoBehaviour
    {
        private GameManager gameManager;

        private void Awake()
        {
            gameManager = GetComponentInParent<GameManager>();
        }

        /// <summary>
        /// Readies this part for a new round: no score, no tile under the cube yet, and taps count.
        /// </summary>
        public void Init()
        {
            gameManager.currentScore = 0;
            gameManager.lastTileTapped = -1;
            gameManager.gameOver = false;
            gameManager.gameStarted = true;
        }

        /// <summary>
        /// Taps before the round starts or after it is over do nothing.
        /// </summary>
        public void TileTapped(TileController tile)
        {
            if (!gameManager.gameStarted || gameManager.gameOver)
                return;

            if (tile.IsLit)
            {
                transform.position = tile.transform.position;
                tile.GetComponent<TileDetectCude>().CubeLanded();
            }
            else
            {
                gameManager.gameOver = true;
                StartCoroutine(Fall());
            }
        }

        /// <summary>
        /// The round is lost once the camera has shaken.
        /// </summary>
        private IEnumerator Fall()
        {
            gameManager.cameraShake.Shake();
            yield return new WaitForSeconds(gameManager.cameraShake.duration);
            gameManager.MiniGameLose();
        }
    }
}
