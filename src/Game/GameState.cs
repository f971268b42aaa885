using VallaTra.Data;
using VallaTra.Data.Achievement;
using VallaTra.Data.Levels;
using VallaTra.Utils;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace VallaTra.Game
{
    /// <summary>
    /// The game scene's hub: holds the player and the main controllers, and raises the game events
    /// that levels and achievements listen to. The last one awake is the instance.
    /// </summary>
    public class GameState : MonoBehaviour
    {
        public static GameState instance;

        public Player player;
        public QuestController questController;
        public Spawner villageController;
        public Spawner forestController;
        public FoodController foodController;
        public AttackTrigger playerAttackTrigger1;
        public AttackTrigger playerAttackTrigger2;
        public AttackTrigger playerAttackTrigger3;
        /// <summary>
        /// Optional; may be left empty.
        /// </summary>
        public AttackTrigger playerAttackTrigger4;

        /// <summary>
        /// HUD text of the level countdown; shown only while a timer runs.
        /// </summary>
        [SerializeField] private Text timerText;

        public event Action Win;
        public event Action Lose;
        public event Action Dead;
        public event Action PointReached;
        public event Action CoinPicked;
        public event Action HatBought;
        public event Action SkinBought;
        public event Action HomeImprovement;
        public event Action BabyMake;
        public event Action BabyGrowsOlder;
        public event Action<string> BotKill;
        public event Action<string> ItemCollected;

        private AchievementData achievementData;
        private Action<int> levelScoresChanged;
        private int levelScores;
        private Coroutine timer;

        /// <summary>
        /// Raised with the running level total. Only score levels subscribe, and they do it when
        /// they start, so the total starts again from zero on each subscription; scores made
        /// between quests do not count.
        /// </summary>
        public event Action<int> LevelScoresChanged
        {
            add
            {
                levelScores = 0;
                levelScoresChanged += value;
            }
            remove
            {
                levelScoresChanged -= value;
            }
        }

        private void Awake()
        {
            instance = this;
        }

        private void Start()
        {
            // Kept, so OnDestroy does not look up GameData while the scene is being torn down.
            achievementData = Singleton<GameData>.Instance.achievementData;
            achievementData.StartListen(this);
        }

        private void OnDestroy()
        {
            // Null when the scene is torn down before Start ran.
            if (achievementData != null)
            {
                achievementData.StopListen();
            }
        }

        /// <summary>
        /// Ends the level as won; a running timer is stopped so it cannot lose the level later.
        /// </summary>
        public void LevelFinished()
        {
            StopTimer();
            Win?.Invoke();
        }

        /// <summary>
        /// Ends the level as lost; the lose window shows the level's message.
        /// </summary>
        public void LoseQuest()
        {
            StopTimer();
            Lose?.Invoke();
        }

        /// <summary>
        /// Called by the player when its health runs out; the quest is lost without a message.
        /// </summary>
        public void PlayerDied()
        {
            StopTimer();
            Dead?.Invoke();
        }

        public void PlayerReachedPoint()
        {
            PointReached?.Invoke();
        }

        /// <summary>
        /// An item named "coin" also counts as a picked coin.
        /// </summary>
        public void GotItem(string item)
        {
            ItemCollected?.Invoke(item);
            if (item == "coin")
            {
                CoinPicked?.Invoke();
            }
        }

        public void AddScores(int scores)
        {
            levelScores += scores;
            levelScoresChanged?.Invoke(levelScores);
        }

        /// <summary>
        /// The name comes without "(Clone)", so it matches the prefab name.
        /// </summary>
        public void BotKilled(string name)
        {
            BotKill?.Invoke(name);
        }

        public void HatBeenBought()
        {
            HatBought?.Invoke();
        }

        public void SkinBeenBought()
        {
            SkinBought?.Invoke();
        }

        public void ImprovementBought()
        {
            HomeImprovement?.Invoke();
        }

        public void BabyMade()
        {
            BabyMake?.Invoke();
        }

        public void BabyGrowsUp()
        {
            BabyGrowsOlder?.Invoke();
        }

        /// <summary>
        /// Counts down on the HUD and loses the level at zero. Game time is counted, so the timer
        /// waits while the game is paused, unless realtime is set. A running timer is replaced.
        /// </summary>
        public void StartTimer(float seconds, bool realtime)
        {
            StopTimer();
            timer = StartCoroutine(CountDown(seconds, realtime));
        }

        public void StopTimer()
        {
            if (timer != null)
            {
                StopCoroutine(timer);
                timer = null;
            }
            timerText.enabled = false;
        }

        private IEnumerator CountDown(float seconds, bool realtime)
        {
            timerText.enabled = true;
            while (seconds > 0f)
            {
                timerText.text = new GameTime(seconds).ToString();
                yield return null;
                seconds -= realtime ? Time.unscaledDeltaTime : Time.deltaTime;
            }
            // Cleared first, so LoseQuest does not stop the coroutine it is called from.
            timer = null;
            LoseQuest();
        }
    }
}
