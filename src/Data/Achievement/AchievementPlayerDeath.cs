/*
 * Counts Dead events from the GameState given to Listen and raises the achievement when the count
 * reaches needAchievementVal; Unlisten removes the handler and clears the stored state.
 */
using VallaTra.Data.Achievement;
using VallaTra.Game;
using UnityEngine;

namespace VallaTra.Data.Achievement
{
    [CreateAssetMenu(fileName = "Achievement Player Death", menuName = "Data/Achievement Data/Achievement Player Death ", order = 1)]
    public class AchievementPlayerDeath : Achievement
    {
        private GameState state;
        public override void Listen(GameState state)
        {
            this.state = state;
            state.Dead += IncrementVal;
        }

        /// <summary>
        /// Each death adds one. completed limits AchievementAchieved to one call: with a need of
        /// 10, the tenth death fires it.
        /// </summary>
        private void IncrementVal()
        {
            achievementVal++;
            if (achievementVal >= needAchievementVal && !completed)
            {
                AchievementAchieved();
                completed = true;
            }
        }

        public override void Unlisten()
        {
            if (state != null)
            {
                state.Dead -= IncrementVal;
                state = null;
            }
        }
    }
}
