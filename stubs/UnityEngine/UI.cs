// Stand-in for UnityEngine.Events (UnityEvent, UnityAction), UnityEngine.EventSystems (pointer events) and UnityEngine.UI (Text, Image, Button, InputField...).
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public abstract class UnityEventBase
    {
        internal List<Delegate> calls = new List<Delegate>();
        /// <summary>
        /// This stub has no persistent listeners, so every listener is cleared. Unity's
        /// RemoveAllListeners keeps the ones set in the Inspector.
        /// </summary>
        public void RemoveAllListeners() => calls.Clear();
        internal UnityEventBase CloneWith(Dictionary<object, object> map)
        {
            var n = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (var d in calls)
                n.calls.Add(d.Target is Object o && map.TryGetValue(o, out var t) ? Delegate.CreateDelegate(d.GetType(), t, d.Method) : d);
            return n;
        }
        protected void Add(Delegate d) => calls.Add(d);
        protected void Remove(Delegate d) => calls.RemoveAll(x => x.Equals(d));
    }
    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void RemoveListener(UnityAction call) => Remove(call);
        public void Invoke() { foreach (UnityAction a in calls.ToArray()) a(); }
    }
    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void RemoveListener(UnityAction<T0> call) => Remove(call);
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in calls.ToArray()) a(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => isActiveAndEnabled;
    }
    public class EventSystem : UIBehaviour
    {
        public static EventSystem current => Object.FindObjectOfType<EventSystem>();
    }
    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }
    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public List<GameObject> hovered = new List<GameObject>();
        public GameObject pointerEnter { get; set; }
        public GameObject pointerPress { get; set; }
        public int clickCount { get; set; }
    }
}

namespace UnityEngine
{
    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour { }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform => transform as RectTransform;
    }
    public abstract class MaskableGraphic : Graphic { }
    public class Text : MaskableGraphic
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        Sprite over;
        float fill = 1;
        public bool preserveAspect;
        public Sprite overrideSprite { get => over != null ? over : sprite; set => over = value; }
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }
    public class RawImage : MaskableGraphic
    {
        public Texture texture;
    }

    [RequireComponent(typeof(RectTransform))]
    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
        public virtual bool IsInteractable() => interactable;
    }
    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        /// <summary>
        /// eventData is ignored, so any button's click fires. Unity's Button reacts only to the
        /// left button, and its IsInteractable also honours parent CanvasGroups.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData) { if (IsActive() && IsInteractable()) onClick.Invoke(); }
    }
    public class InputField : Selectable
    {
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        public SubmitEvent onEndEdit = new SubmitEvent();
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public Text textComponent;
        public float caretBlinkRate = 0.85f;
        int limit;
        string value = "";
        public int characterLimit { get => limit; set { limit = Math.Max(0, value); if (limit > 0 && text.Length > limit) text = text.Substring(0, limit); } }
        public string text
        {
            get => value;
            set
            {
                var v = value ?? "";
                if (limit > 0 && v.Length > limit) v = v.Substring(0, limit);
                if (v == this.value) return;
                this.value = v;
                if (textComponent != null) textComponent.text = v;
                onValueChanged.Invoke(v);
            }
        }
    }
}
