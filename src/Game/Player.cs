using UnityEngine;

namespace VallaTra.Game
{
    /// <summary>
    /// The player's health and energy; PlayerUpgrades sets the maximums and refills both. When a
    /// hit takes health to zero, GameState reports the death once and health is refilled.
    /// </summary>
    public class Player : MonoBehaviour, IDamagable
    {
        public float Health { get; set; }
        public float MaxHealth { get; set; }
        public float Energy { get; set; }
        public float MaxEnergy { get; set; }

        public Transform Position => transform;

        public bool IsDead => Health <= 0;

        public void GetHit(IDamagable damager, float damage)
        {
            Health -= damage;
            if (IsDead)
            {
                Health = MaxHealth;
                GameState.instance.PlayerDied();
            }
        }
    }
}
