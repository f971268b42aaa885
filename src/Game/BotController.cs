/*
 * Keeps a population of pooled bots around the player. Awake finds the player by tag and starts
 * two coroutines, each ticking every spawnTime seconds. One spawns a random name from botNames
 * while fewer than maxObjectCount are tracked. The other releases at most one bot per tick once it
 * is farther than spawnDestroyRadius. Spawn points come from rays cast down from above random
 * points around the player, and each spawn is tracked in spawnedObjects and announced through
 * NewBotSpawned.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

namespace VallaTra.Game
{

    public class BotController : Spawner
    {
        [SerializeField]
        protected string[] botNames;

        /// <summary>
        /// Squared once in Awake so the range check can compare SqrMagnitude without a square root,
        /// e.g. a radius of 200 gives 40000.
        /// </summary>
        private float spawnDestroyRadiusSquare;
        private void Awake()
        {
            pool = ObjectPoolManager.Instance;
            player = GameObject.FindGameObjectWithTag("Player").transform;
            spawnDestroyRadiusSquare = spawnDestroyRadius * spawnDestroyRadius;
            spawnedObjects = new List<Bot>();
            StartCoroutine(SpawnOneByOne());
            StartCoroutine(ReturnInPullIfFarFromPlayer());
        }

        private IEnumerator ReturnInPullIfFarFromPlayer()
        {
            var waitForTime = new WaitForSeconds(spawnTime);
            Bot objToDelete = null;
            while (true)
            {
                yield return waitForTime;
                // Stops at the first out-of-range bot, so when several are far away they leave one
                // per tick.
                for (var a = 0; a < spawnedObjects.Count; a++)
                {
                    if (Vector3.SqrMagnitude(spawnedObjects[a].transform.position - player.position) > spawnDestroyRadiusSquare)
                    {
                        objToDelete = spawnedObjects[a];
                        break;
                    }
                }
                if (objToDelete != null)
                {
                    ReturnInPull(objToDelete);
                    objToDelete = null;
                }
            }
        }

        public override void ReturnInPull(Bot obj)
        {
            // A bot that is not in the list is still released to the pool.
            if (spawnedObjects.Contains(obj))
            {
                spawnedObjects.Remove(obj);
            }
            ObjectPoolManager.Instance.Release(obj.gameObject);
        }

        public override void ReturnInPullAllBots()
        {
            // Releases every tracked bot first and clears the list after, so the loop never
            // changes the list it is walking.
            for (var a = 0; a < spawnedObjects.Count; a++)
            {
                ObjectPoolManager.Instance.Release(spawnedObjects[a].gameObject);
            }
            spawnedObjects.Clear();
        }

        private IEnumerator SpawnOneByOne()
        {
            var waitForTime = new WaitForSeconds(spawnTime);
            while (true)
            {
                yield return waitForTime;
                if (maxObjectCount > spawnedObjects.Count)
                {
                    // The int overload of Random.Range excludes the upper bound, so any index from
                    // 0 to Length-1 can be picked.
                    var movingObjName = botNames[Random.Range(0, botNames.Length)];
                    Spawn(movingObjName);
                }
            }
        }

        private void Spawn(string movingObjName)
        {
            var position = FindPositionForSpawn();
            // No usable ground after all tries: nothing spawns this tick, and the next tick tries
            // again.
            if (position == null) return;

            var spawnedAnimal = ObjectPoolManager.Instance.Acquire(movingObjName, position.Value, Quaternion.identity).GetComponent<Bot>();
            spawnedObjects.Add(spawnedAnimal);
            // Spawned listeners run before the position, agent warp and spawner field below are
            // applied.
            NewBotSpawned(spawnedAnimal);

            spawnedAnimal.transform.position = position.Value;
            // Warp moves the NavMeshAgent itself; setting the transform alone does not relocate an
            // agent.
            if (spawnedAnimal.GetComponent<NavMeshAgent>() != null) spawnedAnimal.GetComponent<NavMeshAgent>().Warp(position.Value);
            spawnedAnimal.spawner = this;
        }

        protected virtual Vector3? FindPositionForSpawn()
        {
            // Up to 50 random points in a disc of spawnMaxRadius around the player are raised 500
            // units above it. Points closer than spawnMinRadius horizontally are skipped, e.g.
            // with a minimum of 20, an offset of (10, 10) is about 14.1 away and rejected.
            const int maxTry = 50;
            for (var a = 0; a < maxTry; a++)
            {
                var randomCirclePosition = Random.insideUnitCircle * spawnMaxRadius;
                var pivotPositionVector = new Vector3(randomCirclePosition.x, 500, randomCirclePosition.y);
                var randomPosition = pivotPositionVector + player.position;

                if (Vector3.Distance(new Vector3(randomPosition.x, 0, randomPosition.z),
                        new Vector3(player.transform.position.x, 0, player.transform.position.z)) < spawnMinRadius) continue;

                var hit = new RaycastHit();
                // Casts 1500 units down against raycastMask. The hit counts only if its layer bit
                // is set in allowToSpawnMask, e.g. layer 8 needs bit 256.
                Physics.Raycast(new Ray(randomPosition, -Vector3.up), out hit, 1500f, raycastMask);
                if(hit.collider != null && (allowToSpawnMask & 1 << hit.collider.gameObject.layer) == 1 << hit.collider.gameObject.layer)
                {
                    return hit.point;
                }
            }
            return null;
        }

        private void OnDrawGizmosSelected()
        {
            // player is set in Awake, so the three radius spheres are drawn only after that.
            if (player == null) return;
            Gizmos.color = new Color(1, 0, 0, 0.3f);
            Gizmos.DrawSphere(player.transform.position, spawnMaxRadius);
            Gizmos.DrawSphere(player.transform.position, spawnMinRadius);
            Gizmos.DrawSphere(player.transform.position, spawnDestroyRadius);
        }
    }
}
