using VallaTra.Data;
using VallaTra.Data.Levels;
using VallaTra.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace VallaTra.Game
{
    /// <summary>
    /// Win window: pays the level's coins and XP, saves, and finishes the quest at once, so the
    /// level stops listening before it could win a second time; the button only closes the window.
    /// </summary>
    public class GameStateFinish : MonoBehaviour
    {
        [SerializeField] private GameObject winWindow;
        [SerializeField] private Text rewardText;
        [SerializeField] private Text xpRewardText;
        [SerializeField] private Button closeButton;

        public void Win(QuestController questController, Level level)
        {
            winWindow.SetActive(true);
            rewardText.text = "+" + level.reward;
            xpRewardText.text = "+" + level.xpReward;

            GameData data = Singleton<GameData>.Instance;
            data.moneyData.Money += level.reward;
            data.skillData.GetPlayerStats().AddXp(level.xpReward);
            data.saveData.Save();
            questController.FinishQuest();

            closeButton.onClick.RemoveAllListeners();
            closeButton.onClick.AddListener(() =>
            {
                winWindow.SetActive(false);
            });
        }
    }
}
