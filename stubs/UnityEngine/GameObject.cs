// Stand-in for the Unity engine: GameObject (components, activation, messages, lookup by name or path).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal bool m_DontDestroy;
        internal bool m_Placeholder;   // made by the stand-in for something a scene or prefab would hold
        internal bool m_PlaceholderChild;   // a placeholder made as a child of another object (for a field or path)
        internal Dictionary<string, int> m_BundleLengths;   // a bundle prefab's (and its copies') Field=N lengths
        internal bool m_Asset;         // root of a prefab / bundle asset: not part of the scene, never runs
        string m_Tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            Engine.AllObjects.Add(this);
        }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any int is stored here, where Unity accepts only layers 0 to 31 and logs an error
        /// otherwise.
        /// </summary>
        public int layer { get; set; }
        /// <summary>
        /// Any string is stored as a tag here, where Unity throws when the tag is not defined in
        /// the project.
        /// </summary>
        public string tag { get { return m_Tag; } set { m_Tag = value; } }
        public bool CompareTag(string tag) { return m_Tag == tag; }

        public bool activeSelf { get { return m_ActiveSelf; } }
        public bool activeInHierarchy
        {
            get
            {
                Transform t = m_Transform;
                while (true)
                {
                    GameObject g = t.gameObject;
                    if (!g.m_ActiveSelf || g.m_Destroyed) return false;
                    if (t.m_Parent == null) return !g.m_Asset;
                    t = t.m_Parent;
                }
            }
        }
        internal bool IsInScene { get { return !m_Destroyed && !m_Transform.root.gameObject.m_Asset; } }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            Engine.ChangeActivation(this, () => m_ActiveSelf = value);
        }

        public Animation animation { get { return GetComponent<Animation>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (m_Destroyed || type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract) return null;
            if (type == typeof(Transform)) return m_Transform;
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (rc.m_Type0 != null && GetComponent(rc.m_Type0) == null) AddComponent(rc.m_Type0);
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            if (c is MonoBehaviour mb)
            {
                Placeholders.Fill(mb);
                Engine.Behaviours.Add(mb);
                Engine.PendingStart.Add(mb);
                if (activeInHierarchy) Engine.Activate(mb);
            }
            return c;
        }

        // Component type to add when a placeholder is asked for an abstract one.
        internal static Type Concrete(Type t)
        {
            if (Placeholders.ConcreteTypes.TryGetValue(t, out Type c)) return c;
            if (t == typeof(Behaviour) || t == typeof(Component) || t == typeof(MonoBehaviour)) return null;
            return t.IsAbstract || t.IsInterface || !typeof(Component).IsAssignableFrom(t) ? null : t;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components) if (c is T t && !c.m_Destroyed) return t;
            // On a placeholder, a missing component of a concrete type is added and returned
            // instead of the null Unity would give, and GetComponentInChildren falls back to this
            // too.
            if (m_Placeholder && !m_Destroyed)
            {
                Type ct = Concrete(typeof(T));
                if (ct != null) return (T)(object)AddComponent(ct);
            }
            return default(T);
        }
        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components) if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
            if (m_Placeholder && !m_Destroyed)
            {
                Type ct = Concrete(type);
                if (ct != null) return AddComponent(ct);
            }
            return null;
        }
        public T[] GetComponents<T>()
        {
            List<T> r = new List<T>();
            foreach (Component c in m_Components) if (c is T t && !c.m_Destroyed) r.Add(t);
            return r.ToArray();
        }
        public T GetComponentInChildren<T>()
        {
            foreach (GameObject g in Engine.Subtree(this))
            {
                if (!g.activeInHierarchy && g != this) continue;
                foreach (Component c in g.m_Components) if (c is T t && !c.m_Destroyed) return t;
            }
            return m_Placeholder ? GetComponent<T>() : default(T);
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> r = new List<T>();
            foreach (GameObject g in Engine.Subtree(this))
            {
                if (!includeInactive && !g.activeInHierarchy) continue;
                foreach (Component c in g.m_Components) if (c is T t && !c.m_Destroyed) r.Add(t);
            }
            return r.ToArray();
        }
        public T GetComponentInParent<T>()
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
                foreach (Component c in t.gameObject.m_Components) if (c is T r && !c.m_Destroyed) return r;
            return default(T);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!Engine.SendMessageTo(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        // Finds an active object by name or '/'-path; a missing one is made as a placeholder (no scenes exist).
        public static GameObject Find(string name)
        {
            GameObject g = Engine.FindActive(name);
            if (g != null) return g;
            string[] parts = name.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) return null;
            GameObject root = null;
            foreach (GameObject r in Engine.Roots()) if (r.name == parts[0] && r.activeInHierarchy) { root = r; break; }
            if (root == null) { root = new GameObject(parts[0]); root.m_Placeholder = true; }
            if (parts.Length == 1) return root;
            Transform t = root.transform.Find(string.Join("/", parts, 1, parts.Length - 1));
            return t != null ? t.gameObject : null;
        }
    }
}
