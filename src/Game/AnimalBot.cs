/*
 * Picks one action per frame by the bot's distance to the player kept in GameState: a bite when
 * closer than attackDistance, a chase through the navigation agent when within seeDistance,
 * otherwise a wander. The base update always runs first, and a dead bot stops there.
 */
using UnityEngine;

namespace VallaTra.Game
{
    /// <summary>
    /// Aggressive bot: runs at the player it sees and bites once per attackTime while in reach.
    /// </summary>
    public class AnimalBot : AnimalBotBase
    {
        [SerializeField]
        private float attackDistance = 3f;
        [SerializeField]
        private float attackTime = 1f;
        [SerializeField]
        private float damage = 1f;

        /// <summary>
        /// Starts at zero, so the first bite in reach lands at once.
        /// </summary>
        private float nextAttackTime;

        protected override void Update()
        {
            base.Update();
            if (IsDead) return;

            var player = GameState.instance.player;
            var dist = Vector3.Distance(player.transform.position, transform.position);
            if (dist < attackDistance)
            {
                if (Time.time >= nextAttackTime)
                {
                    nextAttackTime = Time.time + attackTime;
                    player.GetHit(this, damage);
                }
            }
            else if (dist < seeDistance)
            {
                agent.SetDestination(player.transform.position);
            }
            else
            {
                Wander();
            }
        }
    }
}
