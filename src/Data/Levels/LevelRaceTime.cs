/*
 * Race with a time limit: it starts a GameState timer with the configured time after subscribing,
 * and stops the timer after unsubscribing.
 */
using UnityEngine;
using VallaTra.Game;

namespace VallaTra.Data.Levels
{
    [CreateAssetMenu(fileName = "Level Race Time", menuName = "Data/Level Data/Level Race Time", order = 11)]
    public class LevelRaceTime : LevelRace
    {
        [SerializeField] private float time;

        public override void Listen(GameState state)
        {
            base.Listen(state);
            state.StartTimer(time, false);
        }

        public override void Unlisten()
        {
            base.Unlisten();
            // Uses the state stored by the base Listen.
            state.StopTimer();
        }
    }
}
