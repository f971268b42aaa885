/*
 * Base class for mini-games: subclasses implement Init and StartMiniGame and call GameFinished or
 * GameLose, which raise Finished or Lose for any subscribers.
 */
using System;
using UnityEngine;

namespace VallaTra.Data.Levels
{
    public abstract class MiniGameLogic : MonoBehaviour
    {
        public event Action Finished;

        protected virtual void GameFinished()
        {
            Finished?.Invoke();
        }

        public event Action Lose;

        protected virtual void GameLose()
        {
            Lose?.Invoke();
        }

        public abstract void Init();
        public abstract void StartMiniGame();
    }
}
