/*
 * Tappable icon for the tap game: Initialize places it, scales it in over 0.25 s, connects its
 * button to the correct or wrong reaction according to settings.isTarget, and starts its lifetime.
 * When timeToLive elapses, the icon asks the game to dispose of it, and DisposeOf ignores icons
 * that a tap has already removed.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace VallaTra.Data.Levels.MiniGames
{
    public class IconObject : MonoBehaviour
    {
        [SerializeField]
        public RectTransform rectTransform;

        [SerializeField]
        protected Image icon;
        [SerializeField]
        protected Button button;

        /// <summary>
        /// Set by Initialize; both the button callbacks and the lifetime timer report to it.
        /// </summary>
        protected MiniGameTapIcon gameController;

        public virtual void Initialize(float xPos, float yPos, MiniGameTapIcon game, MiniGameTapIcon.IconSettings settings)
        {
            gameController = game;

            icon.overrideSprite = settings.sprite;

            rectTransform.anchoredPosition = new Vector2(xPos, yPos);
            rectTransform.localScale = Vector3.zero;
            rectTransform.DOScale(1, 0.25f);

            if (settings.isTarget)
            {
                button.onClick.AddListener(() =>
                {
                    gameController.ReactCorrectTarget(this);
                });
            }
            else
            {
                button.onClick.AddListener(() =>
                {
                    gameController.ReactWrongTarget(this);
                });
            }

            // With the default timeToLive of 2, an icon stays on screen for two seconds unless it
            // is tapped first.
            StartCoroutine(DisposeObject(settings.timeToLive));
        }

        IEnumerator DisposeObject(float timeToLive)
        {
            yield return new WaitForSeconds(timeToLive);
            gameController.DisposeOf(this);
        }
    }
}
