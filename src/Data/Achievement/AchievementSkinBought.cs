/*
 * Counts SkinBought events from the GameState given to Listen and raises the achievement when the
 * count reaches needAchievementVal; Unlisten removes the handler and clears the stored state.
 */
using VallaTra.Data.Achievement;
using VallaTra.Game;
using UnityEngine;

namespace VallaTra.Data.Achievement
{
    [CreateAssetMenu(fileName = "Achievement Data", menuName = "Data/Achievement Data/Achievement Skin Bought ", order = 4)]
    public class AchievementSkinBought : Achievement
    {
        private GameState state;
        public override void Listen(GameState state)
        {
            this.state = state;
            state.SkinBought += IncrementVal;
        }

        /// <summary>
        /// Each purchase adds one. The completed flag limits AchievementAchieved to one call,
        /// however many skins are bought after the need is met.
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
                state.SkinBought -= IncrementVal;
                state = null;
            }
        }
    }
}
