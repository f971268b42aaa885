namespace VallaTra.Data.Levels.CubeUp
{
    using UnityEngine;

    /// <summary>
    /// Part of the CubeUp mini-game: the round's missions, a target score for each.
    /// GameManager calls Init when a round starts.
    /// </summary>
    public class Missions : MonoBehaviour
    {
        public int[] targetScores;

        private GameManager gameManager;

        public int TargetScore { get; private set; }

        private void Awake()
        {
            gameManager = GetComponentInParent<GameManager>();
        }

        /// <summary>
        /// Readies this part for a new round: the target is the current mission's.
        /// </summary>
        public void Init()
        {
            TargetScore = targetScores[gameManager.currentMission];
        }

        /// <summary>
        /// Reaching the target ends the round as a win.
        /// </summary>
        public void CheckScore()
        {
            if (gameManager.currentScore >= TargetScore)
            {
                gameManager.gameOver = true;
                gameManager.MiniGameWin();
            }
        }
    }
}
