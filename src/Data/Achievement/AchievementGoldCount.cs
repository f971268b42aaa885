/*
 * Tracks the current money amount from MoneyData and raises the achievement when it reaches
 * needAchievementVal. The value is first set on the first MoneyChanged after Listen, not when
 * Listen is called.
 */
using VallaTra.Data.Achievement;
using VallaTra.Game;
using UnityEngine;

namespace VallaTra.Data.Achievement
{
    [CreateAssetMenu(fileName = "Achievement Gold Count", menuName = "Data/Achievement Data/Achievement Gold Count", order = 1)]
    public class AchievementGoldCount : Achievement
    {
        private MoneyData data;
        public override void Listen(GameState state)
        {
            data = GameData.Instance.moneyData;
            data.MoneyChanged += IncrementVal;
        }

        private void IncrementVal()
        {
            // Mirrors the money balance, so spending lowers achievementVal. Once the need is met,
            // completed keeps AchievementAchieved from firing again, for example if the balance
            // drops and rises past the need.
            achievementVal = data.Money;
            if (data.Money >= needAchievementVal && !completed)
            {
                AchievementAchieved();
                completed = true;
            }
        }

        public override void Unlisten()
        {
            if (data != null)
            {
                data.MoneyChanged -= IncrementVal;
                data = null;
            }
        }
    }
}
