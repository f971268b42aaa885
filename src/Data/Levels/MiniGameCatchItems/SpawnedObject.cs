/*
 * Spawned item that asks its spawner to remove it after objectLiveTime, which keeps the spawner's
 * list in step. The destroyed flag stops Destroy from running twice.
 */
using System.Collections;
using UnityEngine;

namespace VallaTra.Data.Levels.MiniGameCatchItems
{
    public class SpawnedObject : MonoBehaviour
    {
        private bool destroyed;

        private MiniGameSpawner spawner;

        public void Init(MiniGameSpawner spawner)
        {
            destroyed = false;
            this.spawner = spawner;
            StartCoroutine(DestroyObj());
        }

        IEnumerator DestroyObj()
        {
            yield return new WaitForSeconds(spawner.objectLiveTime);
            spawner.DestroyObj(this);
        }

        /// <summary>
        /// Disabling the item, for example along with its parent, removes the GameObject unless
        /// Destroy has already done so.
        /// </summary>
        private void OnDisable()
        {
            if (destroyed == false)
            {
                StopAllCoroutines();
                Destroy(gameObject);
            }
        }

        internal void Destroy()
        {
            // The call inside passes a GameObject, so it resolves to Unity's static Destroy and
            // not to this method.
            if (destroyed == false)
            {
                StopAllCoroutines();
                destroyed = true;
                Destroy(gameObject);
            }
        }
    }
}
