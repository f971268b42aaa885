/*
 * Shows the window after a lost quest and pauses game time until the player continues or restarts.
 * Continue only closes the window. Restart calls QuestController.StartQuest again with the lost
 * level.
 */
using VallaTra.Game;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace VallaTra.Data.Levels
{
    public class QuestLoseGUIController : MonoBehaviour {

        public GameTimeController gameTime;

        public GameObject loseGUIwindow;
        public Text loseText;
        public Button continueButton;
        public Button restartButton;

        void Start()
        {
            // Continue always does the same thing, so it is wired once here. Restart is rewired on
            // each Show.
            continueButton.onClick.AddListener(()=> {
                gameTime.Resume();
                loseGUIwindow.SetActive(false);
            });
        }

        internal void Show(QuestController questController, Level quest)
        {
            gameTime.Pause();
            loseGUIwindow.SetActive(true);
            if (quest != null)
            {
                loseText.text = quest.GetLoseMessage();
            }

            // Both buttons pop in from zero scale after half a second. SetUpdate(true) runs the
            // tweens on unscaled time, so Time.timeScale does not hold them back.
            continueButton.GetComponent<RectTransform>().localScale = Vector3.zero;
            continueButton.GetComponent<RectTransform>().DOScale(1f, 1f).SetUpdate(true).SetDelay(0.5f);
            restartButton.GetComponent<RectTransform>().localScale = Vector3.zero;
            restartButton.GetComponent<RectTransform>().DOScale(1f, 1f).SetUpdate(true).SetDelay(0.5f);
            restartButton.onClick.RemoveAllListeners();
            // Without a level there is nothing to retry, so the restart button is hidden.
            if (quest != null)
            {
                restartButton.gameObject.SetActive(true);
                restartButton.onClick.AddListener(() =>
                {
                    questController.StartQuest(quest);
                    gameTime.Resume();
                    loseGUIwindow.SetActive(false);
                });
            }
            else
            {
                restartButton.gameObject.SetActive(false);
            }
        }
    }
}
