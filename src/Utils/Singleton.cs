using UnityEngine;

namespace VallaTra.Utils
{
    /// <summary>
    /// Gives one shared instance of a component. Instance returns the live one in the scene, or
    /// makes a new object with it when there is none. A destroyed instance compares equal to null,
    /// so it is looked up again after a scene change.
    /// </summary>
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<T>();
                    if (instance == null)
                    {
                        instance = new GameObject(typeof(T).Name).AddComponent<T>();
                    }
                }
                return instance;
            }
        }
    }
}
