// The host's part of the engine stand-in (Unity is not available here): the world of objects,
// the messages found by name, and a frame loop with a simulated clock that a driver (the player
// program or a test) runs: Frame(), Frames(n), Seconds(t), Reset().
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Behaviour> startQueue = new List<Behaviour>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<(float time, Action action)> scheduled = new List<(float, Action)>();
        public static int frameCount { get; private set; }
        public static bool quitRequested { get; internal set; }
        public static event Action<string> Logged;

        class InvokeEntry { public MonoBehaviour target; public string method; public float time, repeat; }

        // A fresh world: every object gone, clock at zero, PlayerPrefs and Input cleared.
        public static void Reset(bool clearPrefs = true)
        {
            foreach (GameObject go in roots.ToList()) DestroyNow(go, false);
            roots.Clear(); startQueue.Clear(); destroyQueue.Clear(); coroutines.Clear(); invokes.Clear(); scheduled.Clear();
            frameCount = 0; quitRequested = false;
            Time.Reset(); Input.Reset(); SceneManager.Reset(); Physics.Reset(); Resources.Reset(); Application.Reset(); MediaClock.Reset();
            if (clearPrefs) PlayerPrefs.DeleteAll();
        }

        internal static void Log(string text) { Console.WriteLine(text); Logged?.Invoke(text); }

        // Makes a built object an asset (a prefab, as the editor saves it): out of the scene, active,
        // no messages; Instantiate copies it into the scene.
        public static GameObject Prefab(GameObject go)
        {
            roots.Remove(go);
            go.isAsset = true;
            go.activeSelfField = true;
            return go;
        }

        internal static void Register(GameObject go)
        {
            if (go.isAsset) return;
            if (go.transform.parent == null && !roots.Contains(go)) roots.Add(go);
            else if (go.transform.parent != null) roots.Remove(go);
        }
        public static IEnumerable<GameObject> Roots() { return roots.Where(g => !g.destroyed && g.transform.parent == null).ToList(); }
        public static IEnumerable<GameObject> AllGameObjects() { return Roots().SelectMany(r => r.transform.SelfAndDescendants(false)).Select(t => t.gameObject).ToList(); }
        static IEnumerable<Behaviour> LiveBehaviours() { return AllGameObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Behaviour>()).Where(b => b.enabled && !b.destroyed).ToList(); }

        internal static void QueueStart(Behaviour b) { if (!startQueue.Contains(b)) startQueue.Add(b); }
        internal static void QueueDestroy(Object o) { if (!destroyQueue.Contains(o)) destroyQueue.Add(o); }
        internal static void Schedule(float time, Action action) { scheduled.Add((time, action)); }

        internal static void DestroyNow(Object o, bool messages = true)
        {
            if (o == null) return;
            if (o is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject, messages);
                foreach (Component c in go.components.ToList()) if (!(c is Transform)) DestroyNow(c, messages);
                go.transform.parentField?.children.Remove(go.transform);
                roots.Remove(go);
                go.destroyed = true; go.transform.destroyed = true;
            }
            else if (o is Transform t) DestroyNow(t.gameObject, messages);
            else if (o is Component c)
            {
                if (messages && c is Behaviour b && b.awoken)
                {
                    if (b.enabledSent) { b.enabledSent = false; if (b is MonoBehaviour) Messages.Send(b, "OnDisable"); }
                    if (b is MonoBehaviour) Messages.Send(b, "OnDestroy");
                }
                if (c is MonoBehaviour mb) { StopAllCoroutines(mb); CancelInvoke(mb, null); }
                c.gameObject?.components.Remove(c);
                c.destroyed = true;
            }
            else o.destroyed = true;
        }

        // ---- frame loop ----
        public static void Frames(int n) { for (int i = 0; i < n && !quitRequested; i++) Frame(); }
        public static void Seconds(float seconds) { float end = Time.unscaledTime + seconds; while (Time.unscaledTime < end - 1e-5f && !quitRequested) Frame(); }
        public static bool RunUntil(Func<bool> done, float maxSeconds = 60f)
        {
            float end = Time.unscaledTime + maxSeconds;
            while (!done()) { if (Time.unscaledTime >= end || quitRequested) return false; Frame(); }
            return true;
        }

        public static void Frame()
        {
            frameCount++;
            Time.Advance();
            RunStarts();
            // FixedUpdate runs exactly once per Frame; Unity runs it as many times as whole fixed
            // timesteps fit into the elapsed time, which can be zero or several.
            Broadcast("FixedUpdate");
            // WaitForFixedUpdate routines resume before Physics.FixedStep; in Unity they resume
            // after the physics step and its trigger and collision messages.
            Resume(c => c.wait is WaitForFixedUpdate);
            Physics.FixedStep();
            Input.Dispatch();
            RunStarts();
            Broadcast("Update");
            RunScheduled();
            MediaClock.Tick();
            Resume(c => c.Ready());
            Broadcast("LateUpdate");
            // WaitForEndOfFrame routines resume right after LateUpdate, as nothing is rendered; in
            // Unity they resume after the frame has been rendered, before it is shown.
            Resume(c => c.wait is WaitForEndOfFrame);
            SceneManager.DoPendingLoads();
            FlushDestroys();
            Input.EndFrame();
            PlayerPrefs.FlushIfDirty();
        }

        static void RunStarts()
        {
            while (startQueue.Count > 0)
            {
                var list = startQueue.ToList(); startQueue.Clear();
                foreach (Behaviour b in list)
                    if (!b.started && !b.destroyed && b.isActiveAndEnabled)
                    {
                        b.started = true;
                        if (b is MonoBehaviour mb && Messages.Has(mb, "Start"))
                        {
                            object r = Messages.Call(mb, "Start", null, false);
                            if (r is IEnumerator e) StartCoroutine(mb, e);
                        }
                    }
            }
        }

        static void Broadcast(string message)
        {
            foreach (Behaviour b in LiveBehaviours())
                if (b is MonoBehaviour && b.started && !b.destroyed && b.isActiveAndEnabled) Messages.Send(b, message);
        }

        internal static void SendToAll(string message, object arg = null)
        {
            foreach (Behaviour b in LiveBehaviours()) if (b is MonoBehaviour) Messages.Send(b, message, arg, arg != null);
        }

        static void RunScheduled()
        {
            foreach (var s in scheduled.Where(s => s.time <= Time.time + 1e-6f).ToList()) { scheduled.Remove(s); s.action(); }
            foreach (InvokeEntry e in invokes.Where(e => e.time <= Time.time + 1e-6f).OrderBy(e => e.time).ToList())
            {
                if (!invokes.Contains(e)) continue;
                if (e.target == null) { invokes.Remove(e); continue; }
                if (e.repeat > 0f) e.time += e.repeat; else invokes.Remove(e);
                if (!e.target.gameObject.activeInHierarchy && e.repeat > 0f) continue;
                Messages.Call(e.target, e.method, null, false);
            }
        }

        static void FlushDestroys()
        {
            while (destroyQueue.Count > 0)
            {
                var list = destroyQueue.ToList(); destroyQueue.Clear();
                foreach (Object o in list) DestroyNow(o);
            }
        }

        // ---- Invoke ----
        internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat)
        {
            invokes.Add(new InvokeEntry { target = target, method = method, time = Time.time + Math.Max(0f, time), repeat = repeat });
        }
        internal static void CancelInvoke(MonoBehaviour target, string method) { invokes.RemoveAll(e => ReferenceEquals(e.target, target) && (method == null || e.method == method)); }
        internal static bool IsInvoking(MonoBehaviour target, string method) { return invokes.Any(e => ReferenceEquals(e.target, target) && (method == null || e.method == method)); }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routineStart = routine };
            c.stack.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }
        internal static void StopCoroutine(MonoBehaviour owner, object routine)
        {
            foreach (Coroutine c in coroutines.ToList())
                if (ReferenceEquals(c.owner, owner) && (ReferenceEquals(c, routine) || ReferenceEquals(c.routineStart, routine)))
                    c.Finish();
            if (routine is string name)
                foreach (Coroutine c in coroutines.ToList())
                    if (ReferenceEquals(c.owner, owner) && c.routineStart.GetType().Name.Contains("<" + name + ">")) c.Finish();
            coroutines.RemoveAll(c => c.done);
        }
        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines.Where(c => ReferenceEquals(c.owner, owner)).ToList()) c.Finish();
            coroutines.RemoveAll(c => c.done);
        }
        internal static void StopCoroutinesOf(GameObject go)
        {
            foreach (Coroutine c in coroutines.Where(c => c.owner.gameObject == go || c.owner.destroyed).ToList()) c.Finish();
            coroutines.RemoveAll(c => c.done);
        }

        static void Resume(Func<Coroutine, bool> ready)
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.done) continue;
                if (c.owner == null || c.owner.destroyed) { c.Finish(); continue; }
                if (ready(c)) Step(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        static void Step(Coroutine c)
        {
            c.wait = null; c.started = true;
            while (c.stack.Count > 0)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); c.Finish(); return; }
                if (c.done) return;
                if (!more) { c.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.SetWait(y);
                return;
            }
            c.Finish();
        }
    }

    static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static MethodInfo[] Find(Type type, string name)
        {
            if (cache.TryGetValue((type, name), out var found)) return found;
            var list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(All)) if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) list.Add(m);
            return cache[(type, name)] = list.ToArray();
        }

        internal static bool Has(object target, string name) { return Find(target.GetType(), name).Length > 0; }
        internal static bool Send(object target, string name) { return Send(target, name, null, false); }
        internal static bool Send(object target, string name, object arg, bool hasArg)
        {
            if (Find(target.GetType(), name).Length == 0) return false;
            object r = Call(target, name, arg, hasArg);
            if (r is IEnumerator e && target is MonoBehaviour mb && mb.gameObject.activeInHierarchy) Engine.StartCoroutine(mb, e);
            return true;
        }

        // Calls the method by name, with the argument where it takes one; returns what it returns.
        internal static object Call(object target, string name, object arg, bool hasArg)
        {
            MethodInfo[] ms = Find(target.GetType(), name);
            MethodInfo m = ms.FirstOrDefault(x => hasArg && x.GetParameters().Length == 1 && (arg == null || x.GetParameters()[0].ParameterType.IsInstanceOfType(arg)))
                ?? ms.FirstOrDefault(x => x.GetParameters().Length == 0)
                ?? ms.FirstOrDefault(x => x.GetParameters().Length == 1);
            if (m == null)
            {
                if (target is Object) Debug.LogError("Trying to Invoke method: " + target.GetType().Name + "." + name + " couldn't be called.");
                return null;
            }
            object[] args = m.GetParameters().Length == 0 ? null : new[] { hasArg ? arg : DefaultOf(m.GetParameters()[0].ParameterType) };
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); return null; }
        }
        static object DefaultOf(Type t) { return t.IsValueType ? Activator.CreateInstance(t) : null; }
    }
}
