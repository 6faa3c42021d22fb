// Stand-in for UnityEngine.Object (the Unity engine is not available here): names, instance ids,
// Instantiate as a deep copy of a GameObject tree, Destroy at the end of the frame, lookups.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextId = 1;
        internal int id = nextId++;
        internal bool destroyed;
        string _name = "";
        public virtual string name { get { return _name; } set { _name = value; } }
        public HideFlags hideFlags { get; set; }

        public int GetInstanceID() { return id; }
        public override int GetHashCode() { return id; }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (obj == null) return;
            if (t > 0f) Engine.Schedule(Time.time + t, () => Destroy(obj));
            else Engine.QueueDestroy(obj);
        }
        public static void DestroyImmediate(Object obj) { if (obj != null) Engine.DestroyNow(obj); }
        /// <summary>
        /// allowDestroyingAssets is ignored, so any object goes to DestroyNow; Unity refuses to
        /// destroy an asset unless the flag is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { DestroyImmediate(obj); }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.dontDestroy = true;
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent, false); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Instantiate((Object)original, parent, worldPositionStays); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Instantiate((Object)original, position, rotation, parent); }
        public static Object Instantiate(Object original) { return Instantiate(original, null, false); }
        public static Object Instantiate(Object original, Transform parent) { return Instantiate(original, parent, false); }
        /// <summary>
        /// instantiateInWorldSpace is ignored: the copy always takes the original's local position,
        /// rotation and scale under the new parent, whereas Unity with true keeps the original's
        /// world pose.
        /// </summary>
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
        {
            return Cloner.Clone(original, parent, null);
        }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Instantiate(original, position, rotation, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
        {
            return Cloner.Clone(original, parent, t => { t.position = position; t.rotation = rotation; });
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
        public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
        public static Object[] FindObjectsOfType(Type type)
        {
            if (typeof(GameObject).IsAssignableFrom(type))
                return Engine.AllGameObjects().Where(g => g.activeInHierarchy).ToArray();
            return Engine.AllGameObjects().Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components).Where(c => type.IsInstanceOfType(c)).Cast<Object>().ToArray();
        }
    }

    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

    // Deep copy of a GameObject tree: components' fields are copied, and references that point
    // inside the copied tree are pointed at the copies, as Unity's Instantiate does.
    static class Cloner
    {
        public static Object Clone(Object original, Transform parent, Action<Transform> place)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                // An object outside any GameObject is copied field by field with MemberwiseClone,
                // so reference fields such as lists stay shared with the original; Unity copies
                // its serialized data instead.
                Object copy = (Object)CloneMember(original);
                copy.id = NewId(); copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copyGo = CopyTree(srcGo, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component && !(pair.Key is Transform)) FixFields(pair.Value, map);
            copyGo.name = srcGo.name + "(Clone)";
            Transform t = copyGo.transform;
            Vector3 lp = srcGo.transform.localPosition; Quaternion lr = srcGo.transform.localRotation; Vector3 ls = srcGo.transform.localScale;
            t.SetParentRaw(parent);
            t.localPosition = lp; t.localRotation = lr; t.localScale = ls;
            place?.Invoke(t);
            Engine.Register(copyGo);
            copyGo.ActivateTree(true);
            return original is GameObject ? (Object)copyGo : (Object)map[original];
        }

        static int NewId() { return new Object().id; }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, true);
            map[src] = go;
            go.activeSelfField = src.activeSelfField; go.tag = src.tag; go.layer = src.layer;
            if (src.transform is RectTransform) go.AddComponent(typeof(RectTransform));
            map[src.transform] = go.transform;
            go.transform.CopyLocal(src.transform);
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                Component copy = (Component)CloneMember(c);
                copy.id = NewId(); copy.destroyed = false;
                copy.Bind(go);
                copy.ResetState();
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in src.transform.children.ToList())
            {
                GameObject cc = CopyTree(child.gameObject, map);
                cc.transform.SetParentRaw(go.transform);
                cc.transform.CopyLocal(child);
            }
            return go;
        }

        static readonly MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
        internal static object CloneMember(object o) { return memberwise.Invoke(o, null); }

        static IEnumerable<FieldInfo> Fields(Type t)
        {
            for (; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly || !f.FieldType.IsValueType) yield return f;
        }

        static void FixFields(object obj, Dictionary<object, object> map)
        {
            foreach (var f in Fields(obj.GetType()))
            {
                if (f.DeclaringType == typeof(Component) || f.DeclaringType == typeof(Behaviour) || f.DeclaringType == typeof(MonoBehaviour)) continue;
                object v = f.GetValue(obj);
                object nv = Remap(v, map, 0);
                if (!ReferenceEquals(v, nv)) f.SetValue(obj, nv);
            }
        }

        static object Remap(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null || depth > 6) return v;
            if (v is Object) return map.TryGetValue(v, out object m) ? m : v;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is Delegate || v is Type) return v;
            if (v is Array arr)
            {
                Array copy = (Array)arr.Clone();
                if (!t.GetElementType().IsPrimitive)
                    for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (v is IList list && t.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (object item in list) copy.Add(Remap(item, map, depth + 1));
                return copy;
            }
            if (v is IEnumerator || v is Coroutine) return null;
            if (t.Namespace != null && t.Namespace.StartsWith("System")) return v;
            if (t.IsValueType && t.Namespace == "UnityEngine") return v;
            if (!t.IsValueType && !t.IsSerializable && !(v is Events.UnityEventBase)) return v;
            object clone = t.IsValueType ? v : CloneMember(v);
            foreach (var f in Fields(t))
            {
                object fv = f.GetValue(clone);
                object nv = Remap(fv, map, depth + 1);
                if (!ReferenceEquals(fv, nv)) f.SetValue(clone, nv);
            }
            return clone;
        }
    }
}
