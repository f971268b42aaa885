/*
 * Spawner whose population depends on skill data: at most one bot, named consortName, and only
 * while skillData.HasNoCosort is true. Otherwise the name list is empty and the limit is zero.
 * Every spawnTime seconds it spawns one bot if below the limit and releases at most one bot
 * farther than spawnDestroyRadius. Spawn and SpawnBaby let other code place named bots directly.
 * Only Spawn adds them to the tracked list, and neither raises Spawned.
 */
using VallaTra.Data;
using VallaTra.Skills;
using VallaTra.Utils;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

namespace VallaTra.Game
{

    public class LevelDependentSpawner : Spawner
    {
        /// <summary>
        /// Not serialized; only ChangeBots fills it.
        /// </summary>
        protected string[] botNames;

        private SkillData skillData;

        private float spawnDestroyRadiusSquare;

        [SerializeField]
        private string consortName;

        private void Awake()
        {
            pool = ObjectPoolManager.Instance;
            player = GameObject.FindGameObjectWithTag("Player").transform;
            spawnDestroyRadiusSquare = spawnDestroyRadius * spawnDestroyRadius;
            spawnedObjects = new List<Bot>();
            // Both coroutines wait spawnTime before acting, so Start has already set botNames and
            // the limit when they first read them.
            StartCoroutine(SpawnOneByOne());
            StartCoroutine(ReturnInPullIfFarFromPlayer());
        }

        private void Start()
        {
            // skillData is fetched only here, and ChangeBots runs once so the name list and limit
            // match the current characters before any spawn.
            skillData = Singleton<GameData>.Instance.skillData;
            skillData.characters.Added += ChangeBots;
            skillData.characters.Removed += ChangeBots;
            ChangeBots();
        }

        /// <summary>
        /// Start adds the handlers the first time; enabling again adds back what OnDisable removed.
        /// </summary>
        private void OnEnable()
        {
            if (skillData != null)
            {
                skillData.characters.Added += ChangeBots;
                skillData.characters.Removed += ChangeBots;
                ChangeBots();
            }
        }

        private void OnDisable()
        {
            skillData.characters.Added -= ChangeBots;
            skillData.characters.Removed -= ChangeBots;
        }

        private void ChangeBots()
        {
            if (skillData.HasNoCosort)
            {
                botNames = new string[] { consortName };
                maxObjectCount = 1;
            }
            else
            {
                // The empty array is never indexed because a zero limit keeps SpawnOneByOne from
                // picking a name. Bots already placed stay until released.
                botNames = new string[0];
                maxObjectCount = 0;
            }
        }

        private IEnumerator ReturnInPullIfFarFromPlayer()
        {
            var waitForTime = new WaitForSeconds(spawnTime);
            Bot objToDelete = null;
            while (true)
            {
                yield return waitForTime;
                // Releases only the first out-of-range bot each tick.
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

        /// <summary>
        /// Stops tracking a bot without releasing it. The object stays in the scene and no longer
        /// counts toward maxObjectCount or the distance check.
        /// </summary>
        public void RemoveFromSpawner(Bot obj)
        {
            if (spawnedObjects.Contains(obj))
            {
                spawnedObjects.Remove(obj);
            }
        }

        public override void ReturnInPull(Bot obj)
        {
            // Bots that are not tracked, such as those from SpawnBaby, are still released to the
            // pool.
            if (spawnedObjects.Contains(obj))
            {
                spawnedObjects.Remove(obj);
            }
            ObjectPoolManager.Instance.Release(obj.gameObject);
        }

        public override void ReturnInPullAllBots()
        {
            // Releases all tracked bots, then empties the list, so the loop does not change what
            // it walks.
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
                // Count includes bots placed by the public Spawn method, so those also use up the
                // one-bot limit.
                if (maxObjectCount > spawnedObjects.Count)
                {
                    var movingObjName = botNames[Random.Range(0, botNames.Length)];
                    Spawn(movingObjName);
                }
            }
        }
        /// <summary>
        /// Places a named pooled bot at an exact point, tracks it and sets its spawner. It skips
        /// the ground search and the Spawned event, and returns the GameObject to the caller.
        /// </summary>
        public GameObject Spawn(Vector3 position, string name)
        {
            var obj = ObjectPoolManager.Instance.Acquire(name, position, Quaternion.identity);
            var bot = obj.GetComponent<Bot>();
            spawnedObjects.Add(bot);
            if (bot.GetComponent<NavMeshAgent>() != null) bot.GetComponent<NavMeshAgent>().Warp(position);
            bot.spawner = this;
            return obj;
        }

        /// <summary>
        /// Like Spawn with a position, but the bot is never added to spawnedObjects. It does not
        /// count toward the limit, is not released by distance, and is untouched by
        /// ReturnInPullAllBots.
        /// </summary>
        public GameObject SpawnBaby(Vector3 position, string name)
        {
            var obj = ObjectPoolManager.Instance.Acquire(name, position, Quaternion.identity);
            var bot = obj.GetComponent<Bot>();
            if (bot.GetComponent<NavMeshAgent>() != null) bot.GetComponent<NavMeshAgent>().Warp(position);
            bot.spawner = this;
            return obj;
        }

        private void Spawn(string movingObjName)
        {
            var position = FindPositionForSpawn(movingObjName);
            if (position == null) return;

            var spawnedAnimal = ObjectPoolManager.Instance.Acquire(movingObjName, position.Value, Quaternion.identity).GetComponent<Bot>();
            spawnedObjects.Add(spawnedAnimal);
            // Spawned listeners run before the position, warp and spawner field below are set.
            NewBotSpawned(spawnedAnimal);

            spawnedAnimal.transform.position = position.Value;
            // Warp moves the NavMeshAgent itself; the transform write alone would not relocate an
            // agent.
            if (spawnedAnimal.GetComponent<NavMeshAgent>() != null) spawnedAnimal.GetComponent<NavMeshAgent>().Warp(position.Value);
            spawnedAnimal.spawner = this;
        }

        private Vector3? FindPositionForSpawn(string botName)
        {
            // Up to 50 tries in a disc around the player, 500 units up. Points within
            // spawnMinRadius horizontally are skipped, and a downward hit within 1500 units counts
            // only if its layer is in allowToSpawnMask.
            const int maxTry = 50;
            for (var a = 0; a < maxTry; a++)
            {
                var randomCirclePosition = Random.insideUnitCircle * spawnMaxRadius;
                var pivotPositionVector = new Vector3(randomCirclePosition.x, 500, randomCirclePosition.y);
                var randomPosition = pivotPositionVector + player.position;

                if (Vector3.Distance(new Vector3(randomPosition.x, 0, randomPosition.z),
                        new Vector3(player.transform.position.x, 0, player.transform.position.z)) < spawnMinRadius) continue;

                var hit = new RaycastHit();
                Physics.Raycast(new Ray(randomPosition, -Vector3.up), out hit, 1500f, raycastMask);
                if (hit.collider != null && (allowToSpawnMask & 1 << hit.collider.gameObject.layer) == 1 << hit.collider.gameObject.layer)
                {
                    return hit.point;
                }
            }
            return null;
        }

        private void OnDrawGizmosSelected()
        {
            // player is set in Awake, so nothing is drawn before that.
            if (player == null) return;
            Gizmos.color = new Color(1, 0, 0, 0.3f);
            Gizmos.DrawSphere(player.transform.position, spawnMaxRadius);
            Gizmos.DrawSphere(player.transform.position, spawnMinRadius);
            Gizmos.DrawSphere(player.transform.position, spawnDestroyRadius);
        }
    }
}
