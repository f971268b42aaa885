/*
 * Catch mini-game: Init hooks up the trigger and resets the UI, and StartMiniGame starts a
 * one-second countdown and the spawner. Each tagged item that enters the trigger counts as a
 * catch. Reaching needCorrectTargets stops the countdown and raises Finished, while running out of
 * time raises Lose. Init must run before StartMiniGame, since the UI and the trigger need their
 * references first.
 */
using VallaTra.Game;
using VallaTra.Sound;
using UnityEngine;

namespace VallaTra.Data.Levels.MiniGameCatchItems
{
    public class MiniGameCatchItems : MiniGameLogic, ITriggerListener
    {
        public TriggerCallback trigger;
        public MiniGameCatchItemsUI minigameUI;
        public MiniGameSpawner spawner;

        public float timeToFinish;

        private float currentTime;

        [HideInInspector]
        public int currentCorrectTargets;

        public int needCorrectTargets;

        /// <summary>
        /// TriggerCallback matches any tag that contains this text, so longer tags that hold
        /// "Fruit" also match.
        /// </summary>
        public string Tag
        {
            get
            {
                return "Fruit";
            }
            set
            {
            }
        }

        public override void Init()
        {
            trigger.Init(this);

            currentCorrectTargets = 0;

            minigameUI.Init(this, new GameTime(timeToFinish));
        }

        public override void StartMiniGame()
        {
            StartCoroutine(Countdown(timeToFinish));

            spawner.Init();
        }

        /// <summary>
        /// Ticks in whole seconds: starting from 2.5, it shows 2.5, 1.5 and 0.5, then -0.5 ends the
        /// loop and 0 is shown.
        /// </summary>
        private System.Collections.IEnumerator Countdown(float timeToFinish)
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

        public void OnEnter(GameObject obj)
        {
            currentCorrectTargets++;
            minigameUI.RefreshTargetsInfo();

            // A catch made after the goal is reached raises Finished again. The countdown is
            // stopped, so it cannot lose a won game.
            if (currentCorrectTargets >= needCorrectTargets)
            {
                StopAllCoroutines();
                GameFinished();
            }

            SoundController.Instance.Play("chpok", Random.Range(0.7f, 1), Random.Range(0.7f, 1.4f));
            // Objects that have no SpawnedObject, or that the spawner does not track, are left in
            // place.
            spawner.DestroyObj(obj.GetComponent<SpawnedObject>());
        }

        public void OnExit()
        {
        }
    }
}
