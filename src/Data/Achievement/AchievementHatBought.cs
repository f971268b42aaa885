/*
 * Counts HatBought events from the GameState given to Listen and raises the achievement when the
 * count reaches needAchievementVal; Unlisten removes the handler and clears the stored state.
 */
using VallaTra.Data.Achievement;
using VallaTra.Game;
using UnityEngine;

namespace VallaTra.Data.Achievement
{
    [CreateAssetMenu(fileName = "Achievement Data", menuName = "Data/Achievement Data/Achievement Hat Bought ", order = 3)]
    public class AchievementHatBought : Achievement
    {
        private GameState state;
        public override void Listen(GameState state)
        {
            this.state = state;
            state.HatBought += IncrementVal;
        }

        /// <summary>
        /// Each purchase adds one. The completed flag limits AchievementAchieved to one call, so
        /// with a need of 1 only the first purchase fires it.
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
                state.HatBought -= IncrementVal;
                state = null;
            }
        }
    }
}
