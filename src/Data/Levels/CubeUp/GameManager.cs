/*
 * Runs one mini game session. StartMiniGame first resets the session counters and then calls Init
 * on every referenced component in a fixed sequence, walking the tile arrays element by element
 * and ending with the tile holder and GUI. Win and lose are passed straight on to the inherited
 * GameFinished and GameLose. Init is empty, so all setup happens only when StartMiniGame runs.
 */
namespace VallaTra.Data.Levels.CubeUp
{
    using UnityEngine;

    /// <summary>
    /// The game manager.
    /// Implements mini game.
    /// </summary>
    public class GameManager : MiniGameLogic
    {
        [HeaderAttribute("Init Refs")]
        public CameraFollow cameraFollow;
        public CameraShake cameraShake;
        public CoinPowerSpawner spawner;
        public CubeController cubeController;
        public Missions missions;
        public ObjectPooling pool;
        public PlayerHolder playerHolder;
        public TileController[] tileController;
        public TileDetectCude[] tileDetect;
        public TileHolder tileHolder;
        public GuiManager guiManager;

        /// <summary>
        /// This block is hidden runtime state. Of these fields, only isGameStartedFirstTime,
        /// isMusicOn and bestScore are ever assigned in this class.
        /// </summary>
        [HideInInspector]
        public bool gameOver;
        [HideInInspector]
        public bool gameStarted;
        [HideInInspector]
        public int currentScore;
        [HideInInspector]
        public int gamesPlayed;
        [HideInInspector]
        public int combos;
        [HideInInspector]
        public int lastTileTapped;
        [HideInInspector]
        public int lastScore;
        [HideInInspector]
        public bool isGameStartedFirstTime;
        [HideInInspector]
        public bool isMusicOn;
        [HideInInspector]
        public int bestScore;

        /// <summary>
        /// These stay visible in the inspector. Only level, currentMission and coins are reset
        /// here, while selectedSkin and selectedTrail keep their values.
        /// </summary>
        public  int selectedSkin;
        public  int level;
        public  int currentMission;
        public  int selectedTrail;
        public  int coins;
        

        public override void Init()
        {
        }

        public override void StartMiniGame()
        {
            // The values are reset before any component Init runs, so a component that reads them
            // during Init sees coins 10 and level 1.
            InitializeGameVariables();

            this.cameraFollow.Init();
            this.cameraShake.Init();
            this.spawner.Init();
            this.cubeController.Init();
            this.missions.Init();
            this.pool.Init();
            this.playerHolder.Init();

            // Both arrays must be assigned, because a null array throws on Length before any tile
            // is initialised.
            for (int i = 0; i < tileController.Length; i++)
            {
                this.tileController[i].Init();
            }
            for (int i = 0; i < tileDetect.Length; i++)
            {
                this.tileDetect[i].Init();
            }

            this.tileHolder.Init();
            this.guiManager.Init();
        }

        internal void MiniGameWin()
        {
            GameFinished();
        }

        private void InitializeGameVariables()
        {
            this.isGameStartedFirstTime = true;
            this.isMusicOn = true;
            this.bestScore = 0;
            this.currentMission = 0;
            this.coins = 10;
            this.level = 1;
        }

        /// <summary>
        /// This sets the same values as InitializeGameVariables, except that it clears
        /// isGameStartedFirstTime instead of setting it. It initialises no components.
        /// </summary>
        public void ResetGameManager()
        {
            this.isGameStartedFirstTime = false;
            this.isMusicOn = true;
            this.bestScore = 0;
            this.currentMission = 0;
            this.coins = 10;
            this.level = 1;
        }

        internal void MiniGameLose()
        {
            GameLose();
        }
    }
}
