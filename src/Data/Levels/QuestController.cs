/*
 * Runs the quest cycle between quest givers, the quest GUI and the game state. A giver's trigger
 * calls PlayerNearQuestGiver, which picks the least-started level and asks the GUI to propose it.
 * Accepting the proposal calls StartQuest, which hooks the level to GameState, spawns its prefabs,
 * points the arrow at them and hides the other givers. GameState's Win, Dead and Lose events are
 * routed to the GUI, and the Dead and Lose paths call back into FinishQuest to tear the quest down
 * and bring givers back by distance. currentQuest is the shared state, and while it is non-null
 * new proposals are ignored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vallatra.Ad;
using VallaTra.Game;
using UnityEngine;

namespace VallaTra.Data.Levels
{
    public class QuestController : MonoBehaviour
    {
        [SerializeField] private QuestGUIController questGUI;
        [SerializeField] private QuestArrow questArrow;

        /// <summary>
        /// Loaded once in Start from GameData. ChooseLevel reads and raises the startedTimes
        /// counters on these Level objects.
        /// </summary>
        private Level[] levels;
        /// <summary>
        /// Gathered once in Start, so givers created later are not managed here.
        /// </summary>
        private QuestGiver[] questGivers;
        /// <summary>
        /// Set by PlayerNearQuestGiver and kept after the quest ends, so a restart from the lose
        /// window reuses the last giver.
        /// </summary>
        private QuestGiver currentQuestGiver;
        /// <summary>
        /// Objects spawned from the current level's prefabs. FinishQuest destroys them.
        /// </summary>
        private List<GameObject> instantiatedQuestObjects;
        /// <summary>
        /// Set only on the Lose path, before FinishQuest clears currentQuest, so the lose window
        /// can still offer a restart.
        /// </summary>
        private Level lastQuest;

        public Level currentQuest;

        public Level LastQuest
        {
            get { return lastQuest; }
        }

        /// <summary>
        /// The subscriptions made here are removed in OnDestroy. GameState.instance must already
        /// exist when Start runs.
        /// </summary>
        void Start()
        {
            instantiatedQuestObjects = new List<GameObject>();
            levels = VallaTra.Utils.Singleton<GameData>.Instance.levelData.levels;
            questGivers = GameObject.FindObjectsOfType<QuestGiver>();
            GameState.instance.Win += WinQuest;
            GameState.instance.Dead += LoseQuest;
            GameState.instance.Lose += LoseQuestWithMessage;
        }

        /// <summary>
        /// While a quest runs, its info text is redrawn each frame when its RefreshGameInfo is true.
        /// </summary>
        private void Update()
        {
            if (currentQuest != null && currentQuest.RefreshGameInfo)
            {
                questGUI.RefreshQuestInfo(currentQuest);
            }
        }

        private void OnDestroy()
        {
            GameState.instance.Win -= WinQuest;
            GameState.instance.Dead -= LoseQuest;
            GameState.instance.Lose -= LoseQuestWithMessage;
            if (currentQuest != null)
            {
                currentQuest.InfoChanged -= CurrentQuest_InfoChanged;
                currentQuest.Unlisten();
            }
        }

        /// <summary>
        /// lastQuest must be stored first, because LoseMessage calls FinishQuest, which sets
        /// currentQuest to null, and then reads LastQuest.
        /// </summary>
        private void LoseQuestWithMessage()
        {
            lastQuest = currentQuest;
            questGUI.LoseMessage(this, currentQuest);
        }

        private void LoseQuest()
        {
            questGUI.Lose(this, currentQuest);
        }

        private void WinQuest()
        {
            questGUI.Win(this, currentQuest);
        }

        /// <summary>
        /// InfoChanged is detached before Unlisten, so the GUI gets no refresh for a quest being
        /// torn down. currentQuest is cleared before the givers return, which lets
        /// PlayerNearQuestGiver accept proposals again. With no quest running, this only clears
        /// objects, hides the arrow and re-enables givers.
        /// </summary>
        public void FinishQuest()
        {
            if (currentQuest != null)
            {
                currentQuest.InfoChanged -= CurrentQuest_InfoChanged;
            }
            if (instantiatedQuestObjects != null)
            {
                for (int i = 0; i < instantiatedQuestObjects.Count; i++)
                {
                    Destroy(instantiatedQuestObjects[i]);
                }
                instantiatedQuestObjects.Clear();
            }
            questArrow.Disable();
            if (currentQuest != null)
            {
                currentQuest.Unlisten();
            }
            currentQuest = null;
            EnableAllQuestGiversFarFromPlayer();
        }

        /// <summary>
        /// Distance bands around the player: above 30 units a giver is shown and made active again,
        /// under 10 it keeps Active false, and between 10 and 30 it gets Active true. Only the far
        /// band calls SetActive(true) on the GameObject. Example: a giver 5 units away keeps its
        /// trigger off, so the player standing beside it gets no new proposal at once.
        /// </summary>
        private void EnableAllQuestGiversFarFromPlayer()
        {
            var player = GameState.instance.player.transform;
            for (int i = 0; i < questGivers.Length; i++)
            {
                var distance = Vector3.Distance(player.position, questGivers[i].transform.position);
                if (distance > 30f)
                {
                    questGivers[i].gameObject.SetActive(true);
                    questGivers[i].Active = true;
                }
                else if (distance < 10f)
                {
                    questGivers[i].Active = false;
                }
                else
                {
                    questGivers[i].Active = true;
                }
            }
        }

        /// <summary>
        /// Hides every other giver's GameObject. The chosen giver stays visible but gets Active
        /// false, which turns off its trigger and effects. giver must not be null.
        /// </summary>
        private void DisabelAllQuestGiversExcept(QuestGiver giver)
        {
            for (int i = 0; i < questGivers.Length; i++)
            {
                if (questGivers[i] != giver)
                {
                    questGivers[i].gameObject.SetActive(false);
                }
            }
            giver.Active = false;
        }

        /// <summary>
        /// Ignored while a quest runs. The giver is stored so StartQuest knows which one to keep
        /// visible.
        /// </summary>
        internal void PlayerNearQuestGiver(QuestGiver questGiver)
        {
            if (currentQuest != null)
            {
                return;
            }
            
            currentQuestGiver = questGiver;
            Level quest = ChooseLevel();
            questGUI.ProposeToCompleteQuest(this, quest, questGiver.giverCamera);
        }

        /// <summary>
        /// Picks at random among the levels started the fewest times and counts the pick at once,
        /// even if the proposal is later cancelled. Example: startedTimes {2, 1, 1, 3} gives minVal
        /// 1 and a random choice between the second and third level, whose count then becomes 2.
        /// levels must not be empty.
        /// </summary>
        private Level ChooseLevel()
        {
            int minVal = int.MaxValue;
            for (int i = 0; i < levels.Length; i++)
            {
                if (levels[i].startedTimes < minVal)
                {
                    minVal = levels[i].startedTimes;
                }
            }
            Level[] leastStarted = levels.Where(i => i.startedTimes == minVal).ToArray();
            Level chosen = leastStarted[UnityEngine.Random.Range(0, leastStarted.Length)];
            chosen.startedTimes++;
            return chosen;
        }

        /// <summary>
        /// Shows an interstitial ad, then binds the level to GameState. One info refresh runs at
        /// once, so the mission text is filled before any InfoChanged arrives. currentQuestGiver
        /// must already be set by an earlier proposal.
        /// </summary>
        internal void StartQuest(Level quest)
        {
            VallaTra.Utils.Singleton<HeyzapAd>.Instance.ShowInterstitial();
            currentQuest = quest;
            currentQuest.Listen(GameState.instance);
            currentQuest.InfoChanged += CurrentQuest_InfoChanged;
            CurrentQuest_InfoChanged();
            DisabelAllQuestGiversExcept(currentQuestGiver);
            // The list is only cleared here, because objects from an earlier quest are destroyed
            // in FinishQuest.
            instantiatedQuestObjects.Clear();
            if (quest.levelPrefabs != null && quest.levelPrefabs.Length > 0)
            {
                for (int i = 0; i < quest.levelPrefabs.Length; i++)
                {
                    instantiatedQuestObjects.Add(Instantiate(quest.levelPrefabs[i]));
                }
            }

            // The arrow gets its own copy of the list, so the Clear in FinishQuest leaves that
            // copy untouched.
            questArrow.Enable(new List<GameObject>(instantiatedQuestObjects));
        }

        private void CurrentQuest_InfoChanged()
        {
            if (currentQuest != null)
            {
                questGUI.RefreshQuestInfo(currentQuest);
            }
        }
    }
}
