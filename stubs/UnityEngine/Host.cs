// The stand-in's own host API (not Unity's): it plays Unity's part for the example program and the tests --
// registers scene builders, runs frames, and delivers clicks, typed text and trigger enters/exits.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        public static float FrameTime = 0.05f;

        public static void Reset(string dataPath)
        {
            // As when the game quits: every live object is disabled and destroyed, newest first, so no
            // handler of the last run stays on a static event.
            var roots = Engine.Roots();
            roots.Reverse();
            foreach (var r in roots) Engine.DestroyNow(r);
            foreach (var g in Engine.all) { g.destroyed = true; foreach (var c in g.comps) c.destroyed = true; }
            Engine.all.Clear(); Engine.behaviours.Clear(); Engine.pendingStart.Clear(); Engine.pendingActivate.Clear();
            Engine.destroyQueue.Clear(); Engine.coroutines.Clear(); Engine.ops.Clear(); Engine.loaded.Clear();
            Engine.active = ""; Engine.building = null; Engine.deferDepth = 0; Engine.dirty = false;
            Engine.time = Engine.unscaledTime = 0; Engine.frameCount = 0;
            Time.scale = 1; Time.dt = Time.udt = FrameTime;
            AudioListener.volume = 1; QualitySettings.level = 2; Random.InitState(0);
            RenderSettings.ambientSkyColor = Color.white; RenderSettings.skybox = new Material((Shader)null);
            Directory.CreateDirectory(dataPath);
            Application.persistentDataPath = dataPath;
            PlayerPrefs.Load(Path.Combine(dataPath, "playerprefs.txt"));
        }

        public static void RegisterScene(string name, Action build) => Engine.builders[name] = build;
        public static void LoadScene(string name) => Engine.LoadNow(name, LoadSceneMode.Single);

        public static void Step()
        {
            Engine.frameCount++;
            Time.udt = FrameTime; Time.dt = FrameTime * Time.scale;
            Engine.time += Time.dt; Engine.unscaledTime += Time.udt;
            Engine.ProcessOps();
            Engine.RunStarts();
            var snap = Engine.behaviours.ToArray();
            foreach (var b in snap)
                if (b.hooks.Update != null && !b.destroyed && b.enabledCalled)
                {
                    if (!b.started) { Engine.StartNow(b); if (b.destroyed || !b.enabledCalled) continue; }
                    Engine.Call(b, b.hooks.Update);
                }
            Engine.RunCoroutines();
            foreach (var b in snap)
                if (b.hooks.LateUpdate != null && !b.destroyed && b.enabledCalled && b.started) Engine.Call(b, b.hooks.LateUpdate);
            Engine.ProcessDestroys();
            Engine.Render();
        }

        public static void Run(float seconds)
        {
            int n = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
            for (int i = 0; i < n; i++) Step();
        }

        // "Name#n" picks the n-th active object of that name among its siblings (the start program shows
        // repeated names so); a plain name tries each object of that name in turn.
        public static GameObject Find(string path) => Walk(Engine.Roots().ConvertAll(r => r.tr), path.Split('/'), 0);
        static GameObject Walk(List<Transform> level, string[] parts, int i)
        {
            string name = parts[i];
            int h = name.LastIndexOf('#'), want = 0;
            if (h > 0 && int.TryParse(name.Substring(h + 1), out want)) name = name.Substring(0, h);
            foreach (var k in level)
            {
                if (!k.go.activeSelfF || k.go.name != name) continue;
                if (want > 1) { want--; continue; }
                var r = i + 1 == parts.Length ? k.go : Walk(k.kids, parts, i + 1);
                if (r != null || want == 1) return r;
            }
            return null;
        }
        public static string PathOf(GameObject go)
        {
            var s = go.name;
            for (var t = go.tr.par; t != null; t = t.par) s = t.go.name + "/" + s;
            return s;
        }

        // Like Unity's EventSystem: enter/exit reach every object up the parent chain; down/up/click go to the
        // nearest one with an active and enabled handler. An exception in a handler is logged.
        static void Send<T>(GameObject go, PointerEventData e, Action<T, PointerEventData> f, bool all = false) where T : class
        {
            for (var t = go.tr; t != null; t = t.par)
            {
                bool any = false;
                foreach (var c in t.go.comps.ToArray())
                    if (c is T h && (!(c is Behaviour b) || b.isActiveAndEnabled))
                    {
                        any = true;
                        try { f(h, e); } catch (Exception ex) { Debug.LogException(ex); }
                    }
                if (any && !all) return;
            }
        }

        public static bool Click(string path)
        {
            var go = Find(path);
            if (go == null) return false;
            var e = new PointerEventData(EventSystem.current) { pointerEnter = go, pointerPress = go, clickCount = 1 };
            e.hovered.Add(go);
            Send<IPointerEnterHandler>(go, e, (h, d) => h.OnPointerEnter(d), true);
            Send<IPointerDownHandler>(go, e, (h, d) => h.OnPointerDown(d));
            Send<IPointerUpHandler>(go, e, (h, d) => h.OnPointerUp(d));
            Send<IPointerClickHandler>(go, e, (h, d) => h.OnPointerClick(d));
            e.hovered.Clear();
            Send<IPointerExitHandler>(go, e, (h, d) => h.OnPointerExit(d), true);
            // OnMouseUp reaches any enabled script here, whether or not the object has a Collider,
            // and OnMouseDown is never sent; in Unity the OnMouse messages go only to objects with
            // a Collider.
            if (!go.destroyed && go.activeInHierarchy)
                foreach (var c in go.comps.ToArray())
                    if (c is Behaviour b && b.isActiveAndEnabled && b.hooks.OnMouseUp != null) Engine.Call(b, b.hooks.OnMouseUp);
            Engine.ProcessDestroys();
            return true;
        }

        public static bool Type(string path, string text)
        {
            var field = Find(path)?.GetComponent<InputField>();
            if (field == null || !field.isActiveAndEnabled || !field.interactable) return false;
            try { field.text = text; field.onEndEdit.Invoke(field.text); } catch (Exception ex) { Debug.LogException(ex); }
            Engine.ProcessDestroys();
            return true;
        }

        public static bool Enter(string triggerPath, string colliderPath) => Trigger(triggerPath, colliderPath, true);
        public static bool Exit(string triggerPath, string colliderPath) => Trigger(triggerPath, colliderPath, false);
        // Unity sends trigger messages to the trigger object's scripts even when they are disabled, but none while the
        // trigger's collider is disabled.
        static bool Trigger(string triggerPath, string colliderPath, bool enter)
        {
            // No Rigidbody or trigger flag is checked here, and only the trigger object's scripts
            // get the message; Unity needs a Rigidbody on one of the two objects and also sends
            // the message to the other collider's object.
            var trig = Find(triggerPath);
            var other = Find(colliderPath);
            var col = other?.GetComponent<Collider>() ?? other?.GetComponentInChildren<Collider>();
            if (trig == null || col == null || trig.GetComponent<Collider>()?.enabled == false) return false;
            foreach (var c in trig.comps.ToArray())
                if (c is Behaviour b && !b.destroyed)
                    Engine.Call(b, enter ? b.hooks.OnTriggerEnter : b.hooks.OnTriggerExit, col);
            Engine.ProcessDestroys();
            return true;
        }

        public static List<KeyValuePair<string, string>> ActiveTexts()
        {
            var l = new List<KeyValuePair<string, string>>();
            foreach (var r in Engine.Roots()) Texts(r, l);
            return l;
        }
        static void Texts(GameObject g, List<KeyValuePair<string, string>> l)
        {
            if (!g.activeSelfF) return;
            foreach (var c in g.comps) if (c is Text t && t.enabled) l.Add(new KeyValuePair<string, string>(PathOf(g), t.text));
            foreach (var k in g.tr.kids) Texts(k.go, l);
        }
    }
}
