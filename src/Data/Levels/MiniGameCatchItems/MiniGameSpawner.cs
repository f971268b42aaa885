/*
 * Spawns catchable items at random spawn points on a fixed interval, with at most maxCount alive
 * at once, and tracks them in a list so each one is destroyed only once. Init creates the list and
 * starts spawning, so it must run before DestroyObj is called or the object is disabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace VallaTra.Data.Levels.MiniGameCatchItems
{
    public class MiniGameSpawner : MonoBehaviour
    {
        public GameObject[] itemPrefabs;
        public Transform[] spawnPositions;

        public int maxCount;
        public float spawnTime;
        public float objectLiveTime;

        private List<SpawnedObject> spawnedObj;

        /// <summary>
        /// Replaces the list on each call, so items tracked by an earlier run are forgotten.
        /// </summary>
        public void Init()
        {
            spawnedObj = new List<SpawnedObject>();

            StartCoroutine(Spawn());
        }

        /// <summary>
        /// Untracked or already removed objects are ignored, so when a catch is followed by the
        /// lifetime timer, the item is destroyed only once.
        /// </summary>
        internal void DestroyObj(SpawnedObject obj)
        {
            if (spawnedObj.Contains(obj))
            {
                obj.Destroy();
                spawnedObj.Remove(obj);
            }
        }

        IEnumerator Spawn()
        {
            WaitForSeconds wfs = new WaitForSeconds(spawnTime);
            // The first item appears only after one spawnTime wait.
            while (gameObject.activeInHierarchy)
            {
                yield return wfs;

                // At most maxCount items live at once.
                if (spawnedObj.Count < maxCount)
                {
                    Transform spawnPosition = spawnPositions[Random.Range(0, spawnPositions.Length)];

                    // Created as a child of the spawn point, then moved to that point's world
                    // position.
                    GameObject obj = Instantiate(itemPrefabs[Random.Range(0, itemPrefabs.Length)], spawnPosition);
                    obj.transform.position = spawnPosition.position;

                    SpawnedObject spawnedObject = obj.GetComponent<SpawnedObject>();
                    spawnedObject.Init(this);
                    spawnedObj.Add(spawnedObject);
                }
            }
        }

        private void OnDisable()
        {
            StopAllCoroutines();

            for (int i=0;i< spawnedObj.Count; i++)
            {
                Destroy(spawnedObj[i]);
            }

            spawnedObj.Clear();
        }
    }
}
