/*
 * Abstract base for the bot spawners. It holds the inspector tuning values, the player transform
 * and the list of live bots that subclasses fill. It also holds the Spawned event, which
 * subclasses raise through NewBotSpawned. Subclasses decide how bots go back to the pool.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VallaTra.Game
{
    public abstract class Spawner : MonoBehaviour
    {
        public event System.Action<Bot> Spawned;

        public int maxObjectCount;
        [SerializeField, Range(0.01f, 50)]
        public float spawnTime;
        [SerializeField, Range(10, 300)]
        public float spawnMinRadius;
        [SerializeField, Range(10, 1000)]
        public float spawnMaxRadius;
        [SerializeField, Range(10, 1000)]
        public float spawnDestroyRadius;
        public PopupController popup;
        public LayerMask raycastMask;
        public LayerMask allowToSpawnMask;

        protected ObjectPoolManager pool;
        protected Transform player;

        protected List<Bot> spawnedObjects;
        public abstract void ReturnInPull(Bot obj);
        public abstract void ReturnInPullAllBots();

        public List<Bot> GetSpawnedObjects()
        {
            // Returns the list itself, so callers see later changes and can modify it.
            return spawnedObjects;
        }
        public void NewBotSpawned(Bot newObj)
        {
            Spawned?.Invoke(newObj);
        }
    }
}
