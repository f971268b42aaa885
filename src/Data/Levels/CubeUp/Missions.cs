namespace VallaTra.Data.Levels.CubeUp
{
    using UnityEngine;

    /// <summary>
    /// Part of the CubeUp mini-game: the round's missions.
    /// GameManager calls Init when a round starts.
    /// </summary>
    public class Missions : MonoBehaviour
    {
        /// <summary>
        /// Readies this part for a new round.
        /// </summary>
        public void Init()
        {
        }
    }
}
