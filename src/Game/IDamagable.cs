using UnityEngine;

namespace VallaTra.Game
{
    /// <summary>
    /// Anything that can be hit: bots, the player, the companion and scenery.
    /// </summary>
    public interface IDamagable
    {
        Transform Position { get; }
        bool IsDead { get; }
        void GetHit(IDamagable damager, float damage);
    }
}
