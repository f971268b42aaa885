using VallaTra.Data;
using VallaTra.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace VallaTra.Game
{
    /// <summary>
    /// First-start tutorial panel. It shows only while the customization data asks for it; closing
    /// it clears that flag and saves, so it never shows again.
    /// </summary>
    public class Tutorial : MonoBehaviour
    {
        [SerializeField] private GameObject tutorialPanel;
        [SerializeField] private Button closeButton;

        public void StartTutorial()
        {
            if (!Singleton<GameData>.Instance.customiztionData.showTutorial)
            {
                return;
            }
            tutorialPanel.SetActive(true);
            closeButton.onClick.RemoveAllListeners();
            closeButton.onClick.AddListener(() =>
            {
                tutorialPanel.SetActive(false);
                Singleton<GameData>.Instance.customiztionData.showTutorial = false;
                Singleton<GameData>.Instance.saveData.Save();
            });
        }
    }
}
