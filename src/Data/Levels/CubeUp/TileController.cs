namespace VallaTra.Data.Levels.CubeUp
{
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// Part of the CubeUp mini-game: one tile, a button on the mini-game's canvas; a tap sends the
    /// cube to it.
    /// GameManager calls Init when a round starts.
    /// </summary>
    [RequireComponent(typeof(Button))]
    public class TileController : MonoBehaviour
    {
        /// <summary>
        /// Shown while this tile is the cube's next step.
        /// </summary>
        public GameObject litMark;

        private GameManager gameManager;

        public bool IsLit
        {
            get
            {
                return litMark.activeSelf;
            }
        }

        private void Awake()
        {
            gameManager = GetComponentInParent<GameManager>();
            GetComponent<Button>().onClick.AddListener(() => gameManager.cubeController.TileTapped(this));
        }

        /// <summary>
        /// Readies this part for a new round: the tile is not lit.
        /// </summary>
        public void Init()
        {
            SetLit(false);
        }

        public void SetLit(bool lit)
        {
            litMark.SetActive(lit);
        }
    }
}
