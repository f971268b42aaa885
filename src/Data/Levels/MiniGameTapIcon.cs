/*
 * Tap mini-game on a UI canvas: icons spawn at random spots every timeToSpawn, with at most
 * maxObjectCount alive at once, and each icon's settings mark it as a target or not. Tapping a
 * target adds a correct hit, and reaching NeedCorrectTargets raises Finished. Tapping a non-target
 * costs a life, and Lose is raised when lives run out or time runs out. IconObject calls back into
 * ReactCorrectTarget, ReactWrongTarget and DisposeOf, which keep the icon list and the icon count
 * in step. Init must run before StartMiniGame.
 */
using VallaTra.Data.Levels.MiniGames;
using VallaTra.Game;
using VallaTra.Sound;
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace VallaTra.Data.Levels
{
    public class MiniGameTapIcon : MiniGameLogic
    {
        [SerializeField]
        private Canvas gameCanvas;

        [SerializeField]
        private MiniGameTapIconUI minigameUI;

        [SerializeField]
        private GameObject iconPrefab;

        [SerializeField]
        private IconSettings[] icons;

        [SerializeField]
        private float timeToSpawn;
        [SerializeField]
        private float timeToFinish;

        [SerializeField]
        RectTransform[] correctImageEffects;

        [SerializeField]
        RectTransform[] wrongImageEffects;

        public int NeedCorrectTargets
        {
            get
            {
                return needCorrectTargets;
            }
        }

        public int Lifes
        {
            get
            {
                return lifes;
            }
        }

        /// <summary>
        /// The setter raises CurrentTargetsChanged on each change.
        /// </summary>
        public int CurrentCorrectTargets
        {
            get
            {
                return currentCorrectTargets;
            }

            private set
            {
                currentCorrectTargets = value;
                CurrentTargetsChanged?.Invoke();
            }
        }

        /// <summary>
        /// Also raises CurrentTargetsChanged, so one event covers both counters.
        /// </summary>
        public int CurrentLifes
        {
            get
            {
                return currentLifes;
            }
            private set
            {
                currentLifes = value;
                CurrentTargetsChanged?.Invoke();
            }
        }

        [SerializeField]
        private int needCorrectTargets = 50;
        [SerializeField]
        private int lifes = 3;
        /// <summary>
        /// Cap on the number of icons alive at once, as counted by currentObjectCount.
        /// </summary>
        [SerializeField]
        private int maxObjectCount = 50;

        private List<IconObject> iconObjects;

        public event Action CurrentTargetsChanged;

        private int currentCorrectTargets;
        private int currentLifes;

        private float currentTime;

        private int currentObjectCount;

        private GameField gameField;

        /// <summary>
        /// Sets the lives and the timer display before play; the hit count is not reset here.
        /// </summary>
        public override void Init()
        {
            CurrentLifes = lifes;

            minigameUI.Init(this, new GameTime(timeToFinish));
        }

        /// <summary>
        /// The spawn area is the canvas rect shrunk by half an icon on each side, so icons stay
        /// inside it; for example, an 800-wide rect centered at 0 with 100-wide icons gives x
        /// values from -350 to 350.
        /// </summary>
        public override void StartMiniGame()
        {
            minigameUI.Init(this, new GameTime(timeToFinish));

            var rect = gameCanvas.GetComponent<RectTransform>().rect;

            RectTransform iconRectTransform = iconPrefab.GetComponent<RectTransform>();

            float width = iconRectTransform.rect.width;
            float height = iconRectTransform.rect.height;

            gameField = new GameField();
            gameField.xMin = rect.xMin + width / 2;
            gameField.xMax = rect.xMax - width / 2;

            gameField.yMin = rect.yMin + height / 2;
            gameField.yMax = rect.yMax - height / 2 ;

            StartCoroutine(SpawnIcons(gameField));
            StartCoroutine(Countdown(timeToFinish));
        }

        /// <summary>
        /// Same whole-second countdown as above: starting from 2.5, it shows 2.5, 1.5 and 0.5, then
        /// shows 0 and raises Lose.
        /// </summary>
        private IEnumerator Countdown(float timeToFinish)
        {
            var wfs = new WaitForSeconds(1f);

            currentTime = timeToFinish;

            while (currentTime > 0)
            {
                minigameUI.RefreshTimer(new GameTime(currentTime));
                yield return wfs;
                currentTime--;
            }

            minigameUI.RefreshTimer(new GameTime(0));

            GameLose();
        }

        /// <summary>
        /// Resets the list and the count on each start; the first icon appears after one
        /// timeToSpawn wait.
        /// </summary>
        IEnumerator SpawnIcons(GameField gameField)
        {
            WaitForSeconds wfs = new WaitForSeconds(timeToSpawn);
            iconObjects = new List<IconObject>();
            currentObjectCount = 0;

            while (gameObject.activeInHierarchy)
            {
                yield return wfs;

                // At most maxObjectCount icons are on screen at once.
                if (currentObjectCount < maxObjectCount)
                {
                    iconObjects.Add(AddNewIcon(gameField));

                    currentObjectCount++;
                }
            }
        }

        private IconObject AddNewIcon(GameField gameField)
        {
            GameObject newIcon = Instantiate(iconPrefab, gameCanvas.transform);
            IconObject iconObj = newIcon.GetComponent<IconObject>();
            // The settings are picked uniformly from icons, and the position is chosen inside the
            // game field.
            iconObj.Initialize(gameField.GetRandomX(), gameField.GetRandomY(), this, icons[UnityEngine.Random.Range(0, icons.Length)]);

            return iconObj;
        }

        /// <summary>
        /// Valid only after StartMiniGame has built gameField.
        /// </summary>
        internal Vector3 GetRandomPos()
        {
            return new Vector3(gameField.GetRandomX(), gameField.GetRandomY(), 0);
        }

        /// <summary>
        /// Every wrong tap made at zero or fewer lives raises Lose; either way, the effect plays
        /// and the icon is removed.
        /// </summary>
        internal void ReactWrongTarget(IconObject obj)
        {
            CurrentLifes--;
            minigameUI.RefreshTargetsInfo();

            if (currentLifes <= 0)
                GameLose();

            SoundController.Instance.Play("error", UnityEngine.Random.Range(0.7f, 1), UnityEngine.Random.Range(0.7f, 1.4f));

            UseImageEffect(obj, wrongImageEffects);
            DisposeOf(obj);
        }

        internal void ReactCorrectTarget(IconObject obj)
        {
            CurrentCorrectTargets++;
            minigameUI.RefreshTargetsInfo();

            // Taps after the goal is reached raise Finished again. The countdown is stopped, so it
            // cannot lose a won game.
            if (currentCorrectTargets >= needCorrectTargets)
            {
                StopAllCoroutines();
                GameFinished();
            }


            SoundController.Instance.Play("chpok", UnityEngine.Random.Range(0.7f, 1), UnityEngine.Random.Range(0.7f, 1.4f));

            UseImageEffect(obj, correctImageEffects);
            DisposeOf(obj);
        }

        /// <summary>
        /// Each effect jumps to the icon, then tweens to an offset over 0.5 s and hides; with
        /// direction +1 the offset is 25 to 75 units, and with -1 it is -25 to 25.
        /// </summary>
        private void UseImageEffect(IconObject obj, RectTransform[] effects)
        {
            for (int i = 0; i < effects.Length; i++)
            {
                effects[i].gameObject.SetActive(true);
                effects[i].localPosition = obj.rectTransform.localPosition;

                float xDir = UnityEngine.Random.value > 0.5f ? 1f : -1f;
                float yDir = UnityEngine.Random.value > 0.5f ? 1f : -1f;

                Vector3 newPos = new Vector3(effects[i].position.x + xDir * 25 + UnityEngine.Random.Range(0f, 50f), (effects[i].position.y + yDir * 25) + UnityEngine.Random.Range(0f, 50f), effects[i].position.z);

                // A copy of i for the completion callback, which runs after the loop has moved on.
                int index = i;

                effects[i].DOMove(newPos, 0.5f).OnComplete(() =>
                {
                    effects[index].gameObject.SetActive(false);
                });
            }
        }

        /// <summary>
        /// Ignores icons that were already removed, so a tap followed by an expiring lifetime
        /// removes an icon only once, and the count stays equal to the list length.
        /// </summary>
        internal void DisposeOf(IconObject obj)
        {
            if (iconObjects.Contains(obj))
            {
                currentObjectCount--;

                iconObjects.Remove(obj);
                Destroy(obj.gameObject);
            }
        }

        private void OnDisable()
        {
            StopAllCoroutines();
        }

        /// <summary>
        /// Bounds for icon centers, filled in by StartMiniGame.
        /// </summary>
        private class GameField
        {
            public float xMin;
            public float xMax;

            public float yMin;
            public float yMax;

            public float GetRandomX()
            {
                return UnityEngine.Random.Range(xMin, xMax);
            }

            public float GetRandomY()
            {
                return UnityEngine.Random.Range(yMin, yMax);
            }
        }
        /// <summary>
        /// Settings for one kind of icon, chosen at spawn: its sprite, whether tapping it counts as
        /// correct, and how many seconds pass before it disposes of itself.
        /// </summary>
        [System.Serializable]
        public class IconSettings
        {
            public Sprite sprite;
            public bool isTarget;
            public float timeToLive = 2f;
        }
    }
}
