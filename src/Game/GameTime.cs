using UnityEngine;

namespace VallaTra.Game
{
    /// <summary>
    /// A span of seconds shown as minutes and seconds. Part seconds round up, so a countdown
    /// shows 00:00 only when nothing is left; 61.2 seconds is 01:02.
    /// </summary>
    public class GameTime
    {
        private readonly int totalSeconds;

        public GameTime(float seconds)
        {
            totalSeconds = Mathf.CeilToInt(seconds);
        }

        public int Minutes => totalSeconds / 60;

        public int Seconds => totalSeconds % 60;

        public override string ToString()
        {
            return Minutes.ToString("00") + ":" + Seconds.ToString("00");
        }
    }
}
