/*
 * Spawns one tappable icon for the tap-icon mini game and runs its short life with tweens and a
 * coroutine. Initialize must run first. It stores the game, sets the sprite, scales the icon up
 * from zero and moves it toward a random position taken from the game. A tap reports the icon as a
 * correct or wrong target, and when the lifetime ends the icon is passed to DisposeOf.
 */
using VallaTra.Game;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using VallaTra.Sound;
using DG.Tweening;

namespace VallaTra.Data.Levels.MiniGames
{
    public class MovableIconObject : IconObject
    {
        
        public override void Initialize(float xPos, float yPos, MiniGameTapIcon game, MiniGameTapIcon.IconSettings settings)
        {
            gameController = game;
            icon.overrideSprite = settings.sprite;
            rectTransform.anchoredPosition = new Vector2(xPos, yPos);
            rectTransform.localScale = Vector3.zero;
            rectTransform.DOScale(0.44f, 0.25f);
            rectTransform.DOLocalMove(game.GetRandomPos(), settings.timeToLive);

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
            // The lifetime equals the move duration, so disposal comes when the move finishes,
            // whether or not the icon was tapped.
            StartCoroutine(DisposeObject(settings.timeToLive));
        }

        IEnumerator DisposeObject(float timeToLive)
        {
            yield return new WaitForSeconds(timeToLive);
            gameController.DisposeOf(this);
        }

    }
}
