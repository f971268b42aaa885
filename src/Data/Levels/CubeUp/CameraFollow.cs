namespace VallaTra.Data.Levels.CubeUp
{
    using UnityEngine;

    /// <summary>
    /// Part of the CubeUp mini-game: the camera that follows the cube.
    /// GameManager calls Init when a round starts.
    /// </summary>
    public class CameraFollow : MonoBehaviour
    {
        /// <summary>
        /// Where the camera stays from the cube.
        /// </summary>
        public Vector3 offset;

        private GameManager gameManager;

        private void Awake()
        {
            gameManager = GetComponentInParent<GameManager>();
        }

        /// <summary>
        /// Readies this part for a new round: the camera goes to its place beside the cube.
        /// </summary>
        public void Init()
        {
            LateUpdate();
        }

        private void LateUpdate()
        {
            transform.position = gameManager.cubeController.transform.position + offset;
        }
    }
}
