/*
 * Runs a mini-game on top of the main game. Start pauses the main game's spawners, camera, main
 * canvas and joystick images, then shows a start button that becomes tappable after 0.2 seconds.
 * Tapping it plays the countdown animation, and the end of that animation starts the mini-game
 * logic. On Finished or Lose, StopGame first restores the main game, and then the result is
 * reported to GameState. The saved spawner limits are kept in fields between DisableSpawners and
 * EnableSpawners.
 */
using VallaTra.Game;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace VallaTra.Data.Levels
{
    public class MiniGameController : MonoBehaviour
    {
        public MiniGameStartAnimaton startAnimationPlayer;
        public UnityEngine.UI.Text countdownText;

        public MiniGameLogic miniGameLogic;

        public Button tutorialGameobjectButton;
        private Spawner[] spawners;
        private int[] savedMaxBotCountForSpawners;

        private GameObject cameraObj;
        private GameObject mainCanvas;

        private Image[] joystickImages;

        public void Start()
        {
            DisableMainGame();

            miniGameLogic.Init();

            StartCoroutine(SetInterractibleTutorialButton(tutorialGameobjectButton));

            tutorialGameobjectButton.gameObject.SetActive(true);

            tutorialGameobjectButton.onClick.AddListener(() =>
            {
                startAnimationPlayer.StartCountdown(countdownText);
                startAnimationPlayer.AnimationFinished += StartGame;
                tutorialGameobjectButton.gameObject.SetActive(false);
            });
        }

        /// <summary>
        /// Blocks taps for the first 0.2 seconds after the button appears.
        /// </summary>
        IEnumerator SetInterractibleTutorialButton(Button tutorialGameobjectButton)
        {
            tutorialGameobjectButton.interactable = false;
            yield return new WaitForSeconds(0.2f);
            tutorialGameobjectButton.interactable = true;
        }

        private void DisableMainGame()
        {
            savedMaxBotCountForSpawners = DisableSpawners(
                GameState.instance.villageController,
                GameState.instance.forestController
                );

            cameraObj = Camera.main.gameObject;
            cameraObj.SetActive(false);

            // GameObject.Find only returns active objects, so this must run while the main canvas
            // is still active.
            mainCanvas = GameObject.Find("MainCanvas");
            mainCanvas.SetActive(false);

            // The joystick canvas is optional; without it, joystickImages stays null and StopGame
            // skips it.
            var joystickCanvas = GameObject.Find("MobileSingleStickControl");

            if (joystickCanvas != null)
            {
                joystickImages = joystickCanvas.GetComponentsInChildren<Image>();

                for (int i = 0; i < joystickImages.Length; i++)
                {
                    joystickImages[i].enabled = false;
                }
            }
        }

        /// <summary>
        /// Saves each spawner's maxObjectCount and then sets it to 0; for example, limits 10 and 6
        /// are saved as {10, 6}. It also keeps the array so that EnableSpawners can write the
        /// limits back by the same index.
        /// </summary>
        private int[] DisableSpawners(params Spawner[] spawners)
        {
            int[] savedMaxCountBotCount = new int[spawners.Length];
            this.spawners = spawners;

            for (int i = 0; i < spawners.Length; i++)
            {
                savedMaxCountBotCount[i] = spawners[i].maxObjectCount;
                spawners[i].maxObjectCount = 0;
                spawners[i].ReturnInPullAllBots();
            }

            return savedMaxCountBotCount;
        }

        /// <summary>
        /// Relies on the spawners array set by DisableSpawners; each restored limit pairs with its
        /// spawner by index.
        /// </summary>
        private void EnableSpawners(int[] savedMaxBotCountForSpawners)
        {
            for (int i = 0; i < spawners.Length; i++)
            {
                spawners[i].maxObjectCount = savedMaxBotCountForSpawners[i];
            }
        }

        /// <summary>
        /// Handlers run in the order they were subscribed, so StopGame restores the main game
        /// before OnFinished or OnLose reports the result.
        /// </summary>
        private void StartGame()
        {
            miniGameLogic.StartMiniGame();
            miniGameLogic.Finished += StopGame;
            miniGameLogic.Lose += StopGame;
            miniGameLogic.Finished += OnFinished;
            miniGameLogic.Lose += OnLose;
        }

        private void OnLose()
        {
            GameState.instance.LoseQuest();
        }

        private void OnFinished()
        {
            GameState.instance.LevelFinished();
        }

        /// <summary>
        /// Deactivating this object runs OnDisable, which unsubscribes StopGame; the event that is
        /// already being raised still calls the rest of the handlers it captured.
        /// </summary>
        private void StopGame()
        {
            EnableSpawners(savedMaxBotCountForSpawners);
            cameraObj.SetActive(true);
            mainCanvas.SetActive(true);
            gameObject.SetActive(false);

            if (joystickImages != null)
            {
                for (int i = 0; i < joystickImages.Length; i++)
                {
                    joystickImages[i].enabled = true;
                }
            }
        }

        private void OnDisable()
        {
            if (miniGameLogic != null)
            {
                miniGameLogic.Finished -= StopGame;
                miniGameLogic.Lose -= StopGame;
            }

            if (startAnimationPlayer != null)
            {
                startAnimationPlayer.AnimationFinished -= StartGame;
            }
        }
    }
}
