/*
 * Each frame, after the base update and unless the bot is dead, a player within seeDistance sends
 * the agent to a point 10 units straight away from that player; a farther player leaves the bot
 * wandering.
 */
using UnityEngine;

namespace VallaTra.Game
{
    /// <summary>
    /// Runs away from the player it sees; otherwise wanders.
    /// </summary>
    public class AnimalBotCoward : AnimalBotBase
    {
        protected override void Update()
        {
            base.Update();
            if (IsDead) return;

            var away = transform.position - GameState.instance.player.transform.position;
            if (away.magnitude < seeDistance)
            {
                agent.SetDestination(transform.position + away.normalized * 10f);
            }
            else
            {
                Wander();
            }
        }
    }
}
