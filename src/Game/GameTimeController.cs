using UnityEngine;

namespace VallaTra.Game
{
    /// <summary>
    /// Stops and restarts game time for the menus; unscaled tweens and timers keep running.
    /// </summary>
    public class GameTimeController : MonoBehaviour
    {
        public void Pause()
        {
            Time.timeScale = 0f;
        }

        public void Resume()
        {
            Time.timeScale = 1f;
        }
    }
}
