/*
 * Gives every reward video button the same reward: 40 money times the economy upgrade level, with
 * a floor of 1, followed by a save. Example: level 3 gives 120, and level 0 is raised to 1 and
 * gives 40.
 */
using UnityEngine;
using VallaTra.Utils;
using VallaTra.Data;
using Vallatra.Ad;
using VallaTra.Rewards;

namespace VallaTra.Rewards
{
    public class RewardController : MonoBehaviour
    {

        [SerializeField] private RewardVideoButton[] buttons;

        void Start()
        {
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].SetReward(delegate
                {
                    int multiplier = Singleton<GameData>.Instance.upgradeData.GetUpgradeByName("economyUpgrName").CurrentUpgradeLevel;
                    if (multiplier < 1)
                    {
                        multiplier = 1;
                    }
                    Singleton<GameData>.Instance.moneyData.Money += 40 * multiplier;
                    Singleton<GameData>.Instance.saveData.Save();
                });
            }
        }
    }
}
