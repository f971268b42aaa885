using System.Collections.Generic;
using UnityEngine;

namespace VallaTra.Game
{
    /// <summary>
    /// Pools instances of the prefabs listed on it, by prefab name; every instance is named as its
    /// prefab.
    /// </summary>
    public class ObjectPoolManager : MonoBehaviour
    {
        [SerializeField]
        private GameObject[] prefabs;

        private readonly Dictionary<string, List<GameObject>> pools = new Dictionary<string, List<GameObject>>();

        private static ObjectPoolManager instance;

        /// <summary>
        /// Found in the scene on first use, so it does not depend on Awake order.
        /// </summary>
        public static ObjectPoolManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<ObjectPoolManager>();
                }
                return instance;
            }
        }

        /// <summary>
        /// Takes a pooled instance or makes a new one, places it and activates it.
        /// </summary>
        public GameObject Acquire(string prefabName, Vector3 position, Quaternion rotation)
        {
            GameObject obj;
            List<GameObject> pool;
            if (pools.TryGetValue(prefabName, out pool) && pool.Count > 0)
            {
                obj = pool[pool.Count - 1];
                pool.RemoveAt(pool.Count - 1);
                obj.transform.position = position;
                obj.transform.rotation = rotation;
            }
            else
            {
                obj = Instantiate(System.Array.Find(prefabs, p => p.name == prefabName), position, rotation);
                obj.name = prefabName;
            }
            obj.SetActive(true);
            return obj;
        }

        public void Release(GameObject obj)
        {
            obj.SetActive(false);
            List<GameObject> pool;
            if (!pools.TryGetValue(obj.name, out pool))
            {
                pool = new List<GameObject>();
                pools.Add(obj.name, pool);
            }
            pool.Add(obj);
        }
    }
}
