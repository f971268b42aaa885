// Stand-in for DOTween (DG.Tweening): the shortcuts, settings and TweenParams the game calls.
// Tweens really interpolate: a hidden runner on a DontDestroyOnLoad object advances them every frame.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public enum Ease { Unset, Linear, OutQuad, OutBounce }
    public enum LoopType { Restart, Yoyo }

    public class Tween
    {
        internal UnityEngine.Object target;
        internal Action startup;
        internal Action<float> apply;
        internal float duration, delay, elapsed;
        internal int loops = 1, doneLoops;
        internal LoopType loopType;
        internal Ease ease;
        internal bool independent, started;
        internal TweenCallback onComplete;

        // Advances by dt; true when the tween is over (finished or its target destroyed).
        internal bool Advance(float dt)
        {
            if (target == null) return true;
            if (delay > 0) { delay -= dt; if (delay > 0) return false; dt = -delay; delay = 0; }
            if (!started) { started = true; startup(); }
            elapsed += dt;
            while (elapsed >= duration)
            {
                doneLoops++;
                if (loops >= 0 && doneLoops >= Math.Max(loops, 1))
                {
                    apply(Eased(1f, doneLoops - 1));
                    if (onComplete != null) onComplete();
                    return true;
                }
                elapsed -= duration;
            }
            apply(Eased(elapsed / duration, doneLoops));
            return false;
        }

        float Eased(float p, int loop)
        {
            if (loopType == LoopType.Yoyo && loop % 2 == 1) p = 1f - p;
            switch (ease)
            {
                case Ease.Linear: return p;
                case Ease.OutBounce:
                    if (p < 1 / 2.75f) return 7.5625f * p * p;
                    if (p < 2 / 2.75f) { p -= 1.5f / 2.75f; return 7.5625f * p * p + 0.75f; }
                    if (p < 2.5f / 2.75f) { p -= 2.25f / 2.75f; return 7.5625f * p * p + 0.9375f; }
                    p -= 2.625f / 2.75f; return 7.5625f * p * p + 0.984375f;
                default: return p * (2f - p); // OutQuad, DOTween's default ease
            }
        }
    }

    public class Tweener : Tween { }

    public class TweenParams
    {
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease;
        internal bool independent;
        internal TweenCallback onComplete;
        public TweenParams SetLoops(int loops, LoopType loopType = LoopType.Restart) { this.loops = loops; this.loopType = loopType; return this; }
        public TweenParams SetEase(Ease ease) { this.ease = ease; return this; }
        public TweenParams SetUpdate(bool isIndependentUpdate) { independent = isIndependentUpdate; return this; }
        public TweenParams OnComplete(TweenCallback action) { onComplete = action; return this; }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.independent = isIndependentUpdate; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetAs<T>(this T t, TweenParams p) where T : Tween
        {
            t.loops = p.loops; t.loopType = p.loopType; t.ease = p.ease; t.independent = p.independent; t.onComplete = p.onComplete;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform t, float endValue, float duration)
        {
            return V3(t, () => t.localScale, v => t.localScale = v, s => new Vector3(endValue, endValue, endValue), duration);
        }
        public static Tweener DOScaleX(this Transform t, float endValue, float duration)
        {
            return V3(t, () => t.localScale, v => t.localScale = new Vector3(v.x, t.localScale.y, t.localScale.z), s => new Vector3(endValue, s.y, s.z), duration);
        }
        public static Tweener DOScaleY(this Transform t, float endValue, float duration)
        {
            return V3(t, () => t.localScale, v => t.localScale = new Vector3(t.localScale.x, v.y, t.localScale.z), s => new Vector3(s.x, endValue, s.z), duration);
        }
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration)
        {
            return V3(t, () => t.position, v => t.position = v, s => endValue, duration);
        }
        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration)
        {
            return V3(t, () => t.localPosition, v => t.localPosition = v, s => endValue, duration);
        }
        public static Tweener DOColor(this Text t, Color endValue, float duration)
        {
            Color s = default(Color);
            return DOTween.Add(new Tweener { target = t, duration = duration, startup = () => s = t.color,
                apply = e => t.color = new Color(s.r + (endValue.r - s.r) * e, s.g + (endValue.g - s.g) * e, s.b + (endValue.b - s.b) * e, s.a + (endValue.a - s.a) * e) });
        }

        // The start value is taken when the tween starts (after its delay), as DOTween does.
        static Tweener V3(Transform t, Func<Vector3> get, Action<Vector3> set, Func<Vector3, Vector3> end, float duration)
        {
            Vector3 s = default(Vector3), f = default(Vector3);
            return DOTween.Add(new Tweener { target = t, duration = duration, startup = () => { s = get(); f = end(s); },
                apply = e => set(new Vector3(s.x + (f.x - s.x) * e, s.y + (f.y - s.y) * e, s.z + (f.z - s.z) * e)) });
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenComponent runner;

        internal static Tweener Add(Tweener t)
        {
            if (t.duration <= 0) t.duration = 1e-5f;
            if (runner == null)
            {
                // The runner is gone after a reset: the old tweens went with their world.
                tweens.Clear();
                var go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<DOTweenComponent>();
            }
            tweens.Add(t);
            return t;
        }

        internal static void Update()
        {
            foreach (var t in tweens.ToArray())
                if (t.Advance(t.independent ? Time.unscaledDeltaTime : Time.deltaTime)) tweens.Remove(t);
        }
    }

    /// <summary>Hidden runner that advances every live tween once a frame.</summary>
    public class DOTweenComponent : MonoBehaviour
    {
        void Update() { DOTween.Update(); }
    }
}

namespace DG.Tweening.Plugins.Options
{
    /// <summary>
    /// Empty in this stub, while DOTween's FloatOptions holds a snapping flag.
    /// </summary>
    public struct FloatOptions { }
}
