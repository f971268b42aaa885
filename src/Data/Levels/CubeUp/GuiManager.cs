namespace VallaTra.Data.Levels.CubeUp
{
    using UnityEngine;

    /// <summary>
    /// Part of the CubeUp mini-game: the mini-game's interface.
    /// GameManager calls Init when a round starts.
    /// </summary>
    public class GuiManager : MonoBehaviour
    {
        /// <summary>
        /// Readies this part for a new round.
        /// </summary>
        public void Init()
        {
        }
    }
}
