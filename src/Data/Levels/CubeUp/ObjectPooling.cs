namespace VallaTra.Data.Levels.CubeUp
{
    using UnityEngine;

    /// <summary>
    /// Part of the CubeUp mini-game: the pool of reused objects.
    /// GameManager calls Init when a round starts.
    /// </summary>
    public class ObjectPooling : MonoBehaviour
    {
        /// <summary>
        /// Readies this part for a new round.
        /// </summary>
        public void Init()
        {
        }
    }
}
