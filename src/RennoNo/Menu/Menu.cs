/*
 * The main menu. The play button loads the game scene through SceneLoader, and the settings
 * buttons show and hide the settings panel. Time.timeScale is reset to 1 on start, so the menu
 * runs at normal speed whatever scale was left before.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using VallaTra.Data.Levels;

namespace RennoNo.Menu
{
    public class Menu : MonoBehaviour
    {
        public Button playButton;
        public GameObject settingsObject;
        public Button settings;
        public Button closeSettings;

        public SceneLoader loader;

        private void Start()
        {
            Time.timeScale = 1;
            playButton.onClick.AddListener(() =>
            {
                loader.Load("game");
            });
            settings.onClick.AddListener(() =>
            {
                settingsObject.SetActive(true);
            });
            closeSettings.onClick.AddListener(() =>
            {
                settingsObject.SetActive(false);
            });
        }

    }
}
