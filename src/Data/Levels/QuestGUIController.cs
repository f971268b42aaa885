/*
 * Holds the quest UI: the proposal window with the giver's rendered avatar, the mission text shown
 * during a quest, and the hand-off to the lose window and the win menu. QuestController drives it.
 * The lose handlers call back into QuestController.FinishQuest, and the accept button calls
 * QuestController.StartQuest.
 */
using VallaTra.Data;
using VallaTra.Game;
using VallaTra.Utils;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace VallaTra.Data.Levels
{
    public class QuestGUIController : MonoBehaviour
    {
        [SerializeField] private Text missionText;
        [SerializeField] private GameTimeController timeController;

        [Header("Propose quest")]
        [SerializeField] private GameObject questProposalWindow;
        [SerializeField] private Text questText;
        [SerializeField] private Button acceptButton;
        [SerializeField] private Button cancelButton;
        [SerializeField] private RawImage giverAvatar;

        [Header("Lose window")]
        [SerializeField] private QuestLoseGUIController loseGUIController;

        [Space]
        [SerializeField] private GameStateFinish winMenu;

        private Texture2D avatarTexture;

        void Start()
        {
            missionText.enabled = false;
        }

        /// <summary>
        /// Pauses game time while the window is open, and both buttons close it and resume time.
        /// Listeners are removed first because the same buttons are reused for every proposal.
        /// Otherwise one click would run the handlers of every earlier proposal too.
        /// </summary>
        public void ProposeToCompleteQuest(QuestController questController, Level quest, Camera avatarCamera)
        {
            timeController.Pause();
            questProposalWindow.SetActive(true);
            // quest.description is a localization key, not display text.
            questText.text = Singleton<LocalizationService>.Instance.GetTextByKey(quest.description);
            // The previous proposal's render is released before a new one is made.
            if (avatarTexture != null)
            {
                Destroy(avatarTexture);
            }
            avatarTexture = SetupAvatar(avatarCamera);
            giverAvatar.texture = avatarTexture;
            acceptButton.onClick.RemoveAllListeners();
            acceptButton.onClick.AddListener(() =>
            {
                StartQuest(questController, quest);
                questProposalWindow.SetActive(false);
                timeController.Resume();
            });
            cancelButton.onClick.RemoveAllListeners();
            cancelButton.onClick.AddListener(() =>
            {
                questProposalWindow.SetActive(false);
                timeController.Resume();
            });
        }

        /// <summary>
        /// Tears the quest down first, then shows the lose window with QuestController.LastQuest as
        /// the level to retry. LastQuest was stored before this call.
        /// </summary>
        internal void LoseMessage(QuestController questController, Level currentQuest)
        {
            questController.FinishQuest();
            loseGUIController.Show(questController, questController.LastQuest);
            missionText.enabled = false;
        }

        /// <summary>
        /// Renders the giver camera once into a 256x256 texture for the avatar image. A new
        /// Texture2D is made on every proposal, and the caller destroys the last one.
        /// </summary>
        private Texture2D SetupAvatar(Camera camera)
        {
            int resWidth = 256;
            int resHeight = 256;
            camera.enabled = true;
            // The 24-bit depth buffer lets the camera render with depth testing.
            RenderTexture renderTexture = new RenderTexture(resWidth, resHeight, 24);
            camera.targetTexture = renderTexture;
            Texture2D screenShot = new Texture2D(resWidth, resHeight, TextureFormat.ARGB32, false);

            camera.Render();
            // ReadPixels copies from the active render texture, so it must be set before the read
            // and cleared afterward.
            RenderTexture.active = renderTexture;

            screenShot.ReadPixels(new Rect(0, 0, resWidth, resHeight), 0, 0);
            camera.targetTexture = null;
            RenderTexture.active = null;
            Destroy(renderTexture);
            camera.enabled = false;
            // Apply uploads the read pixels so the RawImage can display them.
            screenShot.Apply();
            return screenShot;
        }

        /// <summary>
        /// A death ends the quest directly, with no window.
        /// </summary>
        internal void Lose(QuestController questController, Level currentQuest)
        {
            missionText.enabled = false;
            questController.FinishQuest();
        }

        /// <summary>
        /// Does not call FinishQuest here. The controller and level go to the win menu instead.
        /// </summary>
        internal void Win(QuestController questController, Level currentQuest)
        {
            missionText.enabled = false;
            winMenu.Win(questController, currentQuest);
        }

        /// <summary>
        /// Used by the accept button: it starts the quest, then shows the mission text.
        /// </summary>
        private void StartQuest(QuestController questController, Level quest)
        {
            questController.StartQuest(quest);
            missionText.enabled = true;
        }

        /// <summary>
        /// Also shows the text, so a quest restarted from the lose window shows its mission too.
        /// </summary>
        internal void RefreshQuestInfo(Level currentQuest)
        {
            missionText.text = currentQuest.GetLevelInfo();
            missionText.enabled = true;
        }
    }
}
