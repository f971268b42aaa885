namespace VallaTra.Data.Levels.CubeUp
{
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// Part of the CubeUp mini-game: the mini-game's interface, the score as "current/target" and
    /// the coins.
    /// GameManager calls Init when a round starts.
    /// </summary>
    public class GuiManager : MonoBehaviour
    {
        public Text scoreText;
        public Text coinsText;

        private GameManager gameManager;

        private void Awake()
        {
            gameManager = GetComponentInParent<GameManager>();
        }

        /// <summary>
        /// Readies this part for a new round: shows its starting score and coins.
        /// </summary>
        public void Init()
        {
            Refresh();
        }

        public void Refresh()
        {
            scoreText.text = gameManager.currentScore + "/" + gameManager.missions.TargetScore;
            coinsText.text = gameManager.coins.ToString();
        }
    }
}
