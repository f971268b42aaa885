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
        /// Readies this part for a new round.
        /// </summary>
        public void Init()
        {
        }
    }
}
