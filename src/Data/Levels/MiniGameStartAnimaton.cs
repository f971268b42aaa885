/*
 * Countdown shown before a mini-game: it plays one sound, then scales the text up from zero for
 * each of "3", "2", "1" and a localized start message. Afterwards it hides the text and raises
 * AnimationFinished. Each step starts from the previous tween's completion callback, so the steps
 * never overlap.
 */
using VallaTra.Sound;
using VallaTra.Utils;
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace VallaTra.Data.Levels
{
    public class MiniGameStartAnimaton : MonoBehaviour
    {
        const string COUNTDOWN_FIRST_MESSAGE = "3";
        const string COUNTDOWN_SECOND_MESSAGE = "2";
        const string COUNTDOWN_THIRD_MESSAGE = "1";
        const string COUNTDOWN_START_MESSAGE = "startRace";

        const string START_SOUND = "countdown";

        public event Action AnimationFinished;

        public void StartCountdown(UnityEngine.UI.Text countdownText)
        {
            countdownText.gameObject.SetActive(true);

            var rTrans = countdownText.gameObject.GetComponent<RectTransform>();
            rTrans.localScale = Vector3.zero;

            SoundController.Instance.Play(START_SOUND, 1f, 1f);

            countdownText.text = COUNTDOWN_FIRST_MESSAGE;

            // Timing: the first step takes 0.8 s, and each of the other three takes a 0.2 s delay
            // plus 0.8 s, so AnimationFinished fires about 3.8 s after the call.
            rTrans.DOScale(1f, 0.8f).OnComplete(() =>
            {
                countdownText.text = COUNTDOWN_SECOND_MESSAGE;

                rTrans.localScale = Vector3.zero;

                rTrans.DOScale(1f, 0.8f).SetDelay(0.2f).OnComplete(() =>
                {
                    countdownText.text = COUNTDOWN_THIRD_MESSAGE;

                    rTrans.localScale = Vector3.zero;

                    rTrans.DOScale(1f, 0.8f).SetDelay(0.2f).OnComplete(() =>
                    {
                    // The start message is a localization key that is looked up only when this
                    // step begins.
                    countdownText.text = LocalizationService.Instance.GetTextByKey(COUNTDOWN_START_MESSAGE);

                    rTrans.localScale = Vector3.zero;

                    rTrans.DOScale(1f, 0.8f).SetDelay(0.2f).OnComplete(() =>
                        {
                            countdownText.gameObject.SetActive(false);
                            AnimationFinished?.Invoke();
                        });
                    });
                });
            });
        }
    }
}
