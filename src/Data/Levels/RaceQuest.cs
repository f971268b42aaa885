/*
 * Runs a checkpoint race. It places the player at the start, holds input through a countdown and
 * shows one RacePoint at a time. PlayerEnter advances through the points and reports LevelFinished
 * after the last one. ContestantArrived reports LoseQuest. The raceOver flag stops a contestant
 * who arrives after the player's finish from losing the quest.
 */
using System.Collections;
using VallaTra.Game;
using VallaTra.Utils;
using DG.Tweening;
using MalbersAnimations;
using UnityEngine;
using UnityEngine.UI;

namespace VallaTra.Data.Levels
{
    public class RaceQuest : MonoBehaviour
    {
        public Text countdownText;
        public Transform playerStartPos;
        public RacePoint[] points;
        public Transform[] contestantPos;
        public RaceContestant[] contestants;

        private int currentPlayerPointIndex;
        private bool raceOver;

        void Start()
        {
            Initialize();
        }

        protected virtual void Initialize()
        {
            Transform player = GameState.instance.player.transform;
            player.position = playerStartPos.position;
            player.rotation = playerStartPos.rotation;
            // Input stays off for 3 seconds, which falls between the '1' and the start text of the
            // countdown.
            player.gameObject.GetComponent<MalbersInput>().enabled = false;
            StartCoroutine(EnablePlayerInputAfter(player.gameObject.GetComponent<MalbersInput>(), 3f));
            // Falls back to child RacePoints when none are assigned. At least one point is
            // required, because points[0] is used.
            if (points == null || points.Length == 0)
            {
                points = GetComponentsInChildren<RacePoint>();
            }

            for (int i = 0; i < points.Length; i++)
            {
                points[i].gameObject.SetActive(false);
            }

            points[0].gameObject.SetActive(true);
            currentPlayerPointIndex = 0;

            // contestants[i] starts at contestantPos[i], so contestantPos must be at least as long
            // as contestants.
            for (var i = 0; i < contestants.Length; i++)
            {
                contestants[i].Initialize(this, contestantPos[i]);
            }

            for (int i = 0; i < points.Length; i++)
            {
                points[i].Initialize(this);
            }
            StartAnimationCountdown(countdownText);
        }

        IEnumerator EnablePlayerInputAfter(MalbersInput input, float delay)
        {
            yield return new WaitForSeconds(delay);
            input.enabled = true;

        }

        /// <summary>
        /// Chained DOTween steps: each label scales up over 0.8 s, and each later step waits 0.2 s
        /// first. Traced: '3' at 0 s, '2' at 0.8 s, '1' at 1.8 s, the localized start text at 2.8 s
        /// and hidden at 3.8 s.
        /// </summary>
        void StartAnimationCountdown(Text countdownText)
        {
            countdownText.gameObject.SetActive(true);
            var rTrans = countdownText.gameObject.GetComponent<RectTransform>();
            rTrans.localScale = Vector3.zero;
            VallaTra.Sound.SoundController.Instance.Play("countdown", 1f, 1f);
            countdownText.text = "3";
            rTrans.DOScale(1f, 0.8f).OnComplete(() =>
            {
                countdownText.text = "2";
                rTrans.localScale = Vector3.zero;
                rTrans.DOScale(1f, 0.8f).SetDelay(0.2f).OnComplete(() =>
                {
                    countdownText.text = "1";
                    rTrans.localScale = Vector3.zero;
                    rTrans.DOScale(1f, 0.8f).SetDelay(0.2f).OnComplete(() =>
                    {
                        countdownText.text = Singleton<LocalizationService>.Instance.GetTextByKey("startRace");
                        rTrans.localScale = Vector3.zero;
                        rTrans.DOScale(1f, 0.8f).SetDelay(0.2f).OnComplete(() =>
                        {
                            countdownText.gameObject.SetActive(false);
                        });
                    });
                });
            });
        }

        /// <summary>
        /// The passed point is not checked, and each call advances the index. Example with 3
        /// points: the third call moves the index to 3, sets raceOver and reports LevelFinished.
        /// </summary>
        internal void PlayerEnter(RacePoint racePoint)
        {
            points[currentPlayerPointIndex].gameObject.SetActive(false);
            currentPlayerPointIndex++;

            if (currentPlayerPointIndex < points.Length)
            {
                points[currentPlayerPointIndex].gameObject.SetActive(true);
            }
            else
            {
                raceOver = true;
                GameState.instance.LevelFinished();
            }
        }

        /// <summary>
        /// The first contestant to arrive ends the quest as lost, unless the player has already
        /// won; later arrivals change nothing.
        /// </summary>
        internal void ContestantArrived(RaceContestant raceContestant)
        {
            if (!raceOver)
            {
                raceOver = true;
                GameState.instance.LoseQuest();
            }
        }
    }
}
