/*
 * Holds a single shared instance that tracks the memory game's current state, which starts at
 * GameState.MEMORY. Each assignment to the state is logged to the Unity console.
 */
namespace VallaTra.Data.Levels.MemoryGame
{
    using UnityEngine;

    // singelton
    public class GameController
    {
        private GameState currentGameState = GameState.MEMORY;

        private static GameController gameControllerInstance = null;

        // singelton
        private GameController()
        {
        }

        // singelton
        public static GameController GameControllerProperties
        {
            get
            {
                // The instance is created on first access and reused afterwards. The private
                // constructor makes this property the only way to obtain it.
                if (gameControllerInstance == null)
                {
                    gameControllerInstance = new GameController();
                }
                return gameControllerInstance;
            }
        }

        public GameState CurrentGameState
        {
            get
            {
                return this.currentGameState;
            }
            set
            {
                this.currentGameState = value;
                Debug.Log(this.currentGameState);
            }
        }
    }
}
