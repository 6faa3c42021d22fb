// Stand-in for UnityEngine.GameObject (the Unity engine is not available here): components,
// activation with the messages Unity sends, tags, layers, lookups by name and tag, SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Keeps each object's components in a list that starts with its Transform, and sends
    /// activation messages down the tree on construction and on SetActive.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField = true;
        internal bool dontDestroy, isAsset;
        internal bool activeState;   // what OnEnable/OnDisable were last sent for
        Transform _transform;
        /// <summary>
        /// Any string is accepted as a tag here; Unity throws when a tag not defined in the project
        /// is set.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool isStatic { get; set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { Engine.Register(this); ActivateTree(true); }
        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type t in components) AddComponent(t);
        }
        internal GameObject(string name, bool raw)
        {
            this.name = name;
            _transform = new Transform();
            _transform.Bind(this);
            components.Add(_transform);
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return _transform; } }
        /// <summary>
        /// Always the active scene in this stub; Unity gives the scene the object belongs to.
        /// </summary>
        public SceneManagement.Scene scene { get { return SceneManagement.SceneManager.GetActiveScene(); } }
        public bool activeSelf { get { return activeSelfField; } }
        public bool activeInHierarchy
        {
            get
            {
                if (destroyed) return false;
                for (Transform t = _transform; t != null; t = t.parent) if (!t.gameObject.activeSelfField) return false;
                return !_transform.root.gameObject.isAsset;
            }
        }
        [Obsolete] public bool active { get { return activeSelf; } set { SetActive(value); } }

        public void SetActive(bool value)
        {
            if (activeSelfField == value || destroyed) return;
            activeSelfField = value;
            ActivateTree(true);
        }
        [Obsolete] public void SetActiveRecursively(bool state) { SetActive(state); }

        // Sends Awake/OnEnable/OnDisable to the components of this tree whose state changed.
        internal void ActivateTree(bool recurse)
        {
            if (transform.root.gameObject.isAsset) return;
            bool now = activeInHierarchy;
            if (now != activeState)
            {
                activeState = now;
                foreach (Component c in components.ToArray())
                    if (c is Behaviour b) b.UpdateActive();
                    else { if (!now) c.OnDeactivated(); (c as IActivation)?.Activated(now); }
                if (!now) Engine.StopCoroutinesOf(this);
            }
            if (recurse)
                foreach (Transform child in _transform.children.ToArray()) child.gameObject.ActivateTree(true);
        }

        public bool CompareTag(string t) { return tag == t; }

        void UseRectTransform()
        {
            var rt = new RectTransform();
            rt.Bind(this);
            rt.CopyLocal(_transform);
            Transform old = _transform, p = old.parentField;
            int index = p != null ? p.children.IndexOf(old) : -1;
            foreach (Transform child in old.children.ToArray()) { child.parentField = rt; rt.children.Add(child); }
            old.children.Clear();
            if (p != null) { p.children[index] = rt; rt.parentField = p; }
            components[components.IndexOf(old)] = rt;
            _transform = rt;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform) || type == typeof(Transform))
            {
                if (type == typeof(RectTransform) && !(_transform is RectTransform)) UseRectTransform();
                return _transform;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            if (c is MonoBehaviour) Serialized.Fill(c, 0);
            c.Bind(this);
            components.Add(c);
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type need in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (need != null && GetComponent(need) == null) AddComponent(need);
            if (c is Behaviour b) b.UpdateActive();
            else if (activeInHierarchy) (c as IActivation)?.Activated(true);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }
        public Component GetComponent(string type) { return components.FirstOrDefault(c => !c.destroyed && c.GetType().Name == type); }
        public bool TryGetComponent<T>(out T component) { component = GetComponent<T>(); return component != null; }
        public T[] GetComponents<T>() { return components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray(); }
        public Component[] GetComponents(Type type) { return components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray(); }
        public T GetComponentInChildren<T>() { return _transform.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return _transform.GetComponentInChildren<T>(includeInactive); }
        public Component GetComponentInChildren(Type type) { return _transform.GetComponentInChildren(type); }
        public T[] GetComponentsInChildren<T>() { return _transform.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return _transform.GetComponentsInChildren<T>(includeInactive); }
        public Component[] GetComponentsInChildren(Type type) { return _transform.GetComponentsInChildren(type); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return _transform.GetComponentsInChildren(type, includeInactive); }
        public T GetComponentInParent<T>() { return _transform.GetComponentInParent<T>(); }
        public T[] GetComponentsInParent<T>() { return _transform.GetComponentsInParent<T>(); }
        public T[] GetComponentsInParent<T>(bool includeInactive) { return _transform.GetComponentsInParent<T>(includeInactive); }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed)
                    received |= Messages.Send(mb, methodName, value, value != null);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        /// <summary>
        /// The options argument is ignored, and no error is logged when nothing receives the
        /// message, unlike Unity with RequireReceiver.
        /// </summary>
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            for (Transform t = _transform; t != null; t = t.parent) t.gameObject.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
        }
        /// <summary>
        /// Options are ignored here too, so a missing receiver is never reported.
        /// </summary>
        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            foreach (Transform t in _transform.SelfAndDescendants(false)) t.gameObject.SendMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
        }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string path = name.TrimStart('/');
                string first = path.Split('/')[0];
                foreach (GameObject root in Engine.Roots())
                    if (root.name == first && root.activeInHierarchy)
                    {
                        Transform found = path == first ? root.transform : root.transform.Find(path.Substring(first.Length + 1));
                        if (found != null && found.gameObject.activeInHierarchy) return found.gameObject;
                    }
                return null;
            }
            return Engine.AllGameObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }
        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
        /// <summary>
        /// Unity throws for a tag that is not defined; this lookup just finds nothing and gives
        /// null.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) { return Engine.AllGameObjects().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy); }
        public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.AllGameObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray(); }
        /// <summary>
        /// Only a collider is added, a SphereCollider for a sphere and a BoxCollider for every
        /// other shape; Unity also adds a mesh filter and renderer and gives capsules, cylinders,
        /// planes and quads capsule or mesh colliders.
        /// </summary>
        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            var go = new GameObject(type.ToString());
            if (type == PrimitiveType.Sphere) go.AddComponent<SphereCollider>(); else go.AddComponent<BoxCollider>();
            return go;
        }
    }

    // Unity's serializer leaves no serialized field null: strings, arrays, lists, UnityEvents and
    // [Serializable] classes get an empty value, as a component added in the editor has them.
    static class Serialized
    {
        internal static void Fill(object target, int depth)
        {
            for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || f.GetValue(target) != null) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    Type ft = f.FieldType;
                    object v = null;
                    if (ft == typeof(string)) v = "";
                    else if (ft.IsArray && ft.GetArrayRank() == 1) v = Array.CreateInstance(ft.GetElementType(), 0);
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(ft);
                    else if (depth < 3 && ft.IsClass && !ft.IsAbstract && !typeof(Object).IsAssignableFrom(ft) && !typeof(Delegate).IsAssignableFrom(ft)
                        && (typeof(Events.UnityEventBase).IsAssignableFrom(ft) || ft.IsDefined(typeof(SerializableAttribute), false)) && ft.GetConstructor(Type.EmptyTypes) != null)
                    {
                        v = Activator.CreateInstance(ft);
                        Fill(v, depth + 1);
                    }
                    if (v != null) f.SetValue(target, v);
                }
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
    public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }
}
