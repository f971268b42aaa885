namespace VallaTra.Data.Levels.CubeUp
{
    using UnityEngine;

    /// <summary>
    /// Part of the CubeUp mini-game: the player's cube.
    /// GameManager calls Init when a round starts.
    /// </summary>
    public class CubeController : MonoBehaviour
    {
        /// <summary>
        /// Readies this part for a new round.
        /// </summary>
        public void Init()
        {
        }
    }
}
