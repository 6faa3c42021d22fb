// Stand-in for UnityEngine.Events (the Unity engine is not available here): runtime listeners, and
// persistent listeners (target, method name, argument, on/off) as the inspector sets them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);
    public delegate void UnityAction<T0, T1, T2, T3>(T0 arg0, T1 arg1, T2 arg2, T3 arg3);

    public enum UnityEventCallState { Off = 0, EditorAndRuntime = 1, RuntimeOnly = 2 }

    [Serializable]
    public abstract class UnityEventBase
    {
        [Serializable]
        internal class Persistent { public Object target; public string method; public object argument; public bool hasArgument; public UnityEventCallState state = UnityEventCallState.RuntimeOnly; }
        internal List<Persistent> persistent = new List<Persistent>();
        internal List<Delegate> runtime = new List<Delegate>();

        // What the inspector sets: a target, the name of its method, and the argument it is called with, if any.
        public void AddPersistentListener(Object target, string methodName) { persistent.Add(new Persistent { target = target, method = methodName }); }
        /// <summary>
        /// Unity's UnityEventBase has no public AddPersistentListener; Unity adds persistent
        /// listeners in the editor or through UnityEditor.Events.UnityEventTools, with a
        /// UnityAction, not a method name.
        /// </summary>
        public void AddPersistentListener(Object target, string methodName, object argument) { persistent.Add(new Persistent { target = target, method = methodName, argument = argument, hasArgument = true }); }
        public int GetPersistentEventCount() { return persistent.Count; }
        public Object GetPersistentTarget(int index) { return persistent[index].target; }
        public string GetPersistentMethodName(int index) { return persistent[index].method; }
        public void SetPersistentListenerState(int index, UnityEventCallState state) { persistent[index].state = state; }
        public void RemoveAllListeners() { runtime.Clear(); }

        protected void InvokeAll(object[] args)
        {
            foreach (Persistent p in persistent.ToList())
            {
                if (p.state == UnityEventCallState.Off || p.target == null) continue;
                CallPersistent(p.target, p, args);
            }
            foreach (Delegate d in runtime.ToList()) d.DynamicInvoke(args);
        }

        static void CallPersistent(object target, Persistent p, object[] args)
        {
            var ms = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy)
                .Where(m => m.Name == p.method || m.Name == "set_" + p.method).ToList();
            object[] call = p.hasArgument ? new[] { p.argument } : args;
            // The method is chosen at each invoke by name and by the values' run-time types, with
            // any parameterless method of that name as a fallback; Unity keeps the overload and
            // argument mode chosen when the listener was set.
            MethodInfo mi = ms.FirstOrDefault(m => m.GetParameters().Length == call.Length && m.GetParameters().Zip(call, (pa, a) => a == null || pa.ParameterType.IsInstanceOfType(a)).All(x => x))
                ?? ms.FirstOrDefault(m => m.GetParameters().Length == 0);
            if (mi == null) { Debug.LogError("UnityEvent: no method " + p.method + " on " + target); return; }
            try { mi.Invoke(target, mi.GetParameters().Length == 0 ? null : call); }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { runtime.Add(call); }
        public void RemoveListener(UnityAction call) { runtime.Remove(call); }
        public void Invoke() { InvokeAll(new object[0]); }
    }
    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { runtime.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { runtime.Remove(call); }
        public void Invoke(T0 arg0) { InvokeAll(new object[] { arg0 }); }
    }
    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) { runtime.Add(call); }
        public void RemoveListener(UnityAction<T0, T1> call) { runtime.Remove(call); }
        public void Invoke(T0 arg0, T1 arg1) { InvokeAll(new object[] { arg0, arg1 }); }
    }
}
