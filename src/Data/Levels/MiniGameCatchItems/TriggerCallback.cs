/*
 * Forwards trigger enter and exit events to one listener when the other collider's tag contains
 * the listener's Tag text. Init must set the listener before any trigger fires.
 */
using UnityEngine;

namespace VallaTra.Data.Levels.MiniGameCatchItems
{
    [RequireComponent(typeof(Collider))]
    public class TriggerCallback : MonoBehaviour
    {
        private ITriggerListener listener;

        public void Init(ITriggerListener listener)
        {
            this.listener = listener;
        }

        private void OnTriggerEnter(Collider other)
        {
            // This is a substring match: with Tag "Fruit", a tag such as "RedFruit" also counts.
            if (other.tag.Contains(listener.Tag))
            {
                listener.OnEnter(other.gameObject);
            }
        }

        private void OnTriggerExit(Collider other)
        {
            if (other.tag.Contains(listener.Tag))
            {
                listener.OnExit();
            }
        }
    }
}
