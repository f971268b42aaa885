/*
 * Tracks the current food amount from MoneyData and raises the achievement when it reaches
 * needAchievementVal. The handler runs only on FoodChanged, so the value is first updated at the
 * first change after Listen.
 */
using VallaTra.Data.Achievement;
using VallaTra.Game;
using UnityEngine;

namespace VallaTra.Data.Achievement
{
    [CreateAssetMenu(fileName = "Achievement Food Count", menuName = "Data/Achievement Data/Achievement Food Count", order = 1)]
    public class AchievementFoodCount : Achievement
    {
        private MoneyData data;
        public override void Listen(GameState state)
        {
            data = GameData.Instance.moneyData;
            data.FoodChanged += IncrementVal;
        }

        private void IncrementVal()
        {
            // The value is the current food total, not a count of events, so it can go down as
            // well as up. completed keeps the achievement from firing a second time.
            achievementVal = data.Food;
            if (data.Food >= needAchievementVal && !completed)
            {
                AchievementAchieved();
                completed = true;
            }
        }

        public override void Unlisten()
        {
            if (data != null)
            {
                data.FoodChanged -= IncrementVal;
                data = null;
            }
        }
    }
}
