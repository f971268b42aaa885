/*
 * Lets the player step through the project's quality levels with two arrow buttons, wrapping at
 * both ends, and keeps the chosen index in PlayerPrefs. Start reads the stored index, applies it
 * and shows its localized name, then wires up the arrows. Each click moves the stored index by
 * one, SetQualityLevel wraps and applies it, and the wrapped value is written back.
 */
using VallaTra.Menu;
using VallaTra.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace VallaTra.Menu.Settings
{
    public class GraphicSettingsController : MonoBehaviour
    {
        [SerializeField]
        private Button moveRightButton;
        [SerializeField]
        private Button moveLeftButton;
        [SerializeField]
        private Text textCurrentQuailty;

        private string[] namesQualitySettings;
        public int IndexCurrentQuality {
            get {
                // With no stored key this returns the engine's current level, so a first run keeps
                // whatever quality the project starts with.
                return PlayerPrefs.GetInt("indQual", QualitySettings.GetQualityLevel());
            }
            set {
                PlayerPrefs.SetInt("indQual", value);
            }
        }
        private void Start()
        {
            namesQualitySettings = QualitySettings.names;
            SetQualityLevel(IndexCurrentQuality);
            SetCurrentQualityText(IndexCurrentQuality);
            // The prefix increment writes the raw index first, and the wrapped result from
            // SetQualityLevel then overwrites it. With three levels, index 2 goes to 3 and is
            // stored as 0; on the left arrow, 0 goes to -1 and is stored as 2.
            moveRightButton.onClick.AddListener(() => IndexCurrentQuality = SetQualityLevel(++IndexCurrentQuality));
            moveLeftButton.onClick.AddListener(() => IndexCurrentQuality = SetQualityLevel(--IndexCurrentQuality));
        }

        private int SetQualityLevel(int index)
        {
            if (index >= namesQualitySettings.Length)
            {
                index = 0;
            }
            else if (index < 0) {
                index = namesQualitySettings.Length - 1;
            }
            QualitySettings.SetQualityLevel(index);
            SetCurrentQualityText(index);
            return index;
        }

        private void SetCurrentQualityText(int index) {
            // The quality level's own name is used as the localization key.
            textCurrentQuailty.text = Singleton<LocalizationService>.Instance.GetTextByKey(namesQualitySettings[index]);
        }
    }
}
