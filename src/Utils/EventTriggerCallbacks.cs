using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace VallaTra.Utils
{
    /// <summary>
    /// Put on a UI element to know when it is held: Pressed is raised with true on pointer down
    /// and with false on pointer up.
    /// </summary>
    public class EventTriggerCallbacks : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public event Action<EventTriggerCallbacks, bool> Pressed;

        public void OnPointerDown(PointerEventData eventData)
        {
            Pressed?.Invoke(this, true);
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            Pressed?.Invoke(this, false);
        }
    }
}
