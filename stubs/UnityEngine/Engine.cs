// Part of the engine stand-in: the scene and its frame loop. Only the example host and the tests
// call Step; everything else here is what the engine does on its own.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        private static readonly List<GameObject> _objects = new List<GameObject>();
        private static readonly List<Behaviour> _behaviours = new List<Behaviour>();
        private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        private static readonly List<(Object obj, float time)> _destroys = new List<(Object, float)>();
        private static readonly List<Invocation> _invokes = new List<Invocation>();
        private static readonly object _nextFrame = new object();
        internal static int BuildingAssets;
        internal static int SuspendAwake;

        private class Invocation
        {
            public MonoBehaviour Owner;
            public string Method;
            public float Time;
            public float Rate;
        }

        /// <summary>Runs one frame of deltaSeconds: Start, Update, invokes, coroutines, animators,
        /// LateUpdate, end-of-frame coroutines, then the destroys that are due.</summary>
        public static void Step(float deltaSeconds)
        {
            // No FixedUpdate is sent at any point in the frame, unlike Unity, which calls it on a
            // fixed time step ahead of Update.
            Time.frameCount++;
            Time.unscaledDeltaTime = deltaSeconds;
            Time.unscaledTime += deltaSeconds;
            Time.deltaTime = deltaSeconds * Time.timeScale;
            Time.time += Time.deltaTime;

            foreach (var b in Live<MonoBehaviour>())
                if (!b._started && b.isActiveAndEnabled) { b._started = true; Messages.Call(b, "Start"); }
            foreach (var b in Live<MonoBehaviour>())
                if (b._started && b.isActiveAndEnabled) Messages.Call(b, "Update");
            RunInvokes();
            foreach (var c in _coroutines.ToList())
                if (!c.Done && IsDue(c)) Advance(c);
            foreach (var b in Live<Behaviour>())
                if (!(b is MonoBehaviour) && b.isActiveAndEnabled) b.EngineUpdate();
            foreach (var b in Live<MonoBehaviour>())
                if (b._started && b.isActiveAndEnabled) Messages.Call(b, "LateUpdate");
            foreach (var c in _coroutines.ToList())
                if (!c.Done && c.Waiting is WaitForEndOfFrame) Advance(c);
            foreach (var d in _destroys.ToList())
                if (d.time <= Time.time) { _destroys.Remove(d); DestroyNow(d.obj); }
        }

        /// <summary>Sends OnApplicationPause to every active script, as the device does when the app is paused or resumed.</summary>
        public static void SetApplicationPaused(bool paused)
        {
            foreach (var b in Live<MonoBehaviour>()) if (b.isActiveAndEnabled) Messages.Call(b, "OnApplicationPause", paused, true);
        }

        private static List<T> Live<T>() where T : Behaviour
        {
            return _behaviours.OfType<T>().Where(b => !b._destroyed).ToList();
        }

        internal static IEnumerable<GameObject> SceneObjects() { return _objects.Where(o => !o._destroyed).ToList(); }

        internal static void Register(GameObject go) { _objects.Add(go); }

        internal static void Register(Component c) { if (c is Behaviour b) _behaviours.Add(b); }

        internal static void Awaken(Component c)
        {
            if (!(c is Behaviour b) || b._awoken) return;
            b._awoken = true;
            Messages.Call(b, "Awake");
            if (b.enabled && !b._destroyed && b.gameObject.activeInHierarchy) Messages.Call(b, "OnEnable");
        }

        /// <summary>The object became active or inactive in the hierarchy: wake, enable or disable what is under it.</summary>
        internal static void ActiveChanged(GameObject root, bool active)
        {
            foreach (var go in Subtree(root))
            {
                if (go != root && !go.activeSelf) continue;
                foreach (var c in go._components.ToList())
                {
                    if (!(c is Behaviour b) || b._destroyed) continue;
                    if (active)
                    {
                        if (!b._awoken) Awaken(b);
                        else if (b.enabled) Messages.Call(b, "OnEnable");
                    }
                    else
                    {
                        if (b._awoken && b.enabled) Messages.Call(b, "OnDisable");
                        if (b is MonoBehaviour mb) StopCoroutines(mb, co => true);
                    }
                }
            }
        }

        /// <summary>The root and the objects under it whose own activeSelf lets the change through.</summary>
        private static IEnumerable<GameObject> Subtree(GameObject root)
        {
            yield return root;
            foreach (var child in root.transform.Children.ToList())
                if (child.gameObject.activeSelf)
                    foreach (var go in Subtree(child.gameObject)) yield return go;
        }

        internal static void ScheduleDestroy(Object obj, float time)
        {
            if (obj is GameObject go && go._isAsset || obj is Component c && c.gameObject != null && c.gameObject._isAsset) return;
            _destroys.Add((obj, time));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj._destroyed) return;
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.Children.ToList()) DestroyNow(child.gameObject);
                bool active = go.activeInHierarchy;
                // The siblings stay alive until every one has had its OnDestroy, as in the engine.
                var comps = go._components.ToList();
                foreach (var comp in comps) DestroyComponent(comp, active);
                foreach (var comp in comps) comp._destroyed = true;
                go.transform.Detach();
                go._destroyed = true;
                _objects.Remove(go);
            }
            else if (obj is Transform) Debug.LogError("Can't destroy Transform component of '" + obj.name + "'.");
            else if (obj is Component comp)
            {
                DestroyComponent(comp, comp.gameObject.activeInHierarchy);
                comp._destroyed = true;
                comp.gameObject.RemoveComponent(comp);
            }
            else obj._destroyed = true;
        }

        private static void DestroyComponent(Component c, bool active)
        {
            if (c is Behaviour b)
            {
                if (active && b._awoken && b.enabled) Messages.Call(b, "OnDisable");
                if (b._awoken) Messages.Call(b, "OnDestroy");
                if (b is MonoBehaviour mb) { StopCoroutines(mb, co => true); CancelInvokes(mb, null); }
                _behaviours.Remove(b);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { Owner = owner, Root = routine, MethodName = methodName ?? MethodNameOf(routine) };
            c.Stack.Push(routine);
            _coroutines.Add(c);
            Advance(c);
            return c;
        }

        private static string MethodNameOf(IEnumerator routine)
        {
            var n = routine.GetType().Name;
            return n.StartsWith("<") && n.Contains(">") ? n.Substring(1, n.IndexOf('>') - 1) : null;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (var c in _coroutines.Where(c => c.Owner == (object)owner && match(c)).ToList())
            {
                c.Done = true;
                _coroutines.Remove(c);
            }
        }

        private static bool IsDue(Coroutine c)
        {
            switch (c.Waiting)
            {
                case WaitForSeconds _: return Time.time >= c.WakeTime;
                case WaitForEndOfFrame _: return false;
                case Coroutine other: return other.Done;
                case AsyncOperation op: return op.isDone;
                default: return Time.frameCount >= c.ResumeFrame;
            }
        }

        /// <summary>Runs the coroutine to its next yield and records what it waits for.</summary>
        private static void Advance(Coroutine c)
        {
            while (!c.Done)
            {
                if (c.Owner._destroyed) { Finish(c); return; }
                var top = c.Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(c); return; }
                if (c.Done) return;
                if (!moved)
                {
                    c.Stack.Pop();
                    if (c.Stack.Count == 0) { Finish(c); return; }
                    continue;
                }
                var current = top.Current;
                if (current is IEnumerator nested) { c.Stack.Push(nested); continue; }
                if (current is Coroutine other && other.Done) continue;
                c.Waiting = current ?? _nextFrame;
                c.ResumeFrame = Time.frameCount + 1;
                if (current is WaitForSeconds w) c.WakeTime = Time.time + w.Seconds;
                return;
            }
        }

        private static void Finish(Coroutine c)
        {
            c.Done = true;
            _coroutines.Remove(c);
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float rate)
        {
            _invokes.Add(new Invocation { Owner = owner, Method = method, Time = Time.time + delay, Rate = rate });
        }

        internal static void CancelInvokes(MonoBehaviour owner, string method)
        {
            _invokes.RemoveAll(i => i.Owner == (object)owner && (method == null || i.Method == method));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return _invokes.Any(i => i.Owner == (object)owner && (method == null || i.Method == method));
        }

        private static void RunInvokes()
        {
            foreach (var i in _invokes.ToList())
            {
                if (i.Time > Time.time || !_invokes.Contains(i)) continue;
                if (i.Rate > 0f) i.Time += i.Rate; else _invokes.Remove(i);
                if (i.Owner._destroyed) { _invokes.Remove(i); continue; }
                if (i.Owner.gameObject.activeInHierarchy) Messages.Call(i.Owner, i.Method);
            }
        }

        /// <summary>Destroys every scene object at once and resets time: a fresh scene (for tests).</summary>
        public static void Reset()
        {
            foreach (var go in _objects.Where(o => o.transform.parent == null).ToList()) DestroyNow(go);
            _objects.Clear();
            _behaviours.Clear();
            _coroutines.Clear();
            _destroys.Clear();
            _invokes.Clear();
            Time.time = Time.unscaledTime = 0f;
            Time.timeScale = 1f;
        }
    }
}
