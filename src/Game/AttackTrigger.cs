using MalbersAnimations;
using UnityEngine;

namespace VallaTra.Game
{
    /// <summary>
    /// Trigger on the player; whatever damagable enters it is hit with the player's attack
    /// strength, and listeners are told which enemy was attacked.
    /// </summary>
    public class AttackTrigger : MonoBehaviour
    {
        public event System.Action<IDamagable> EnemyAttacked;

        private void OnTriggerEnter(Collider other)
        {
            var enemy = other.GetComponent<IDamagable>();
            if (enemy == null) return;

            var player = GameState.instance.player;
            enemy.GetHit(player, player.GetComponent<Animal>().attackStrength);
            if (EnemyAttacked != null)
            {
                EnemyAttacked(enemy);
            }
        }
    }
}
