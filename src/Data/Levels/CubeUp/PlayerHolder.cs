namespace VallaTra.Data.Levels.CubeUp
{
    using UnityEngine;

    /// <summary>
    /// Part of the CubeUp mini-game: the holder of the player's cube, where it starts.
    /// GameManager calls Init when a round starts.
    /// </summary>
    public class PlayerHolder : MonoBehaviour
    {
        private GameManager gameManager;

        private void Awake()
        {
            gameManager = GetComponentInParent<GameManager>();
        }

        /// <summary>
        /// Readies this part for a new round: the cube is back on the holder.
        /// </summary>
        public void Init()
        {
            gameManager.cubeController.transform.position = transform.position;
        }
    }
}
