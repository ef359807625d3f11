// Stand-in for the Unity engine: placeholders for what scenes and prefabs would hold (there are none here).
// Rule: when a MonoBehaviour of the project (not of the engine/NGUI/plug-in stand-ins) is added, each public or
// [SerializeField] instance field (not [HideInInspector]: no Inspector could have set it) of a UnityEngine.Object type
// that is still null gets a placeholder: a child GameObject named after the field (an existing child of that name is
// reused). GameObject/Transform fields get the child itself; component fields the child with that component added,
// except that a single field of a project MonoBehaviour type references one in the same hierarchy or live in the scene
// (not one on a placeholder child made for another field or object);
// asset fields (AudioClip, Texture, ...) a blank asset; AssetBundle fields stay null. A null array or List<> of such a
// type (an empty array or one of nulls too, keeping its length: the prefab's data would replace the initialiser) gets that many placeholders (children "<Field>_<i>"): the length the bundle manifest gives for the field name
// (e.g. `PlayerGroups=6`; also for components added later to the copies of that bundle's prefab), else
// Placeholders.ArrayLengths[field name], else Placeholders.DefaultArrayLength (10).
// A single field the manifest gives the length 0 (e.g. `UI_Chat=0`, a field its prefab leaves empty) stays null;
// one it marks `off` (e.g. `Obj_Congratulate=off`, an object its prefab holds inactive) gets an inactive placeholder,
// as does from then on every placeholder child of that name (e.g. one that Transform.Find makes); one it marks
// `disabled` (e.g. `MyTurn=disabled`, a component its prefab holds disabled) gets its component disabled; one it
// places `under:Other` (e.g. `UILbl_DownloadNote=under:UISlider_Download`) is made under the owner's child Other;
// every placeholder child of a name it places `at:x:y[:z[:rx:ry:rz]]` (e.g. `Parent_Gun=at:0:-400`) gets that local
// position (and rotation).
// A behaviour with OnTriggerEnter added to a placeholder gets a BoxCollider of TriggerBoxSize when it has no collider
// (its prefab would have one the size of its art; bullets meet fish by it).
// Placeholders are filled at most 3 levels deep (a placeholder's own component fills its fields, and so on).
// Transform.Find/FindChild/GameObject.Find make missing path parts as placeholder children, GetChild(i) on a
// placeholder makes missing children, and GetComponent<T>() on a placeholder adds T when it is absent.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Placeholders
    {
        public static int DefaultArrayLength = 10;
        public static float TriggerBoxSize = 40f;
        // Concrete component to add when a placeholder is asked for an abstract type (NGUI may add e.g. UIWidget → UISprite).
        public static readonly Dictionary<Type, Type> ConcreteTypes = new Dictionary<Type, Type>
        {
            { typeof(Collider), typeof(BoxCollider) }, { typeof(Renderer), typeof(MeshRenderer) },
        };
        public static readonly Dictionary<string, int> ArrayLengths = new Dictionary<string, int>();
        public static readonly HashSet<string> OffNames = new HashSet<string>();   // names a bundle text marks `off`
        public static readonly Dictionary<string, string> Under = new Dictionary<string, string>();   // `Field=under:Other`
        public static readonly Dictionary<string, Vector3[]> At = new Dictionary<string, Vector3[]>();   // `Field=at:x:y[:z[:rx:ry:rz]]`
        internal static Dictionary<string, int> s_ManifestLengths;
        static int s_Depth;
        const int MaxDepth = 3;

        internal static bool IsStandIn(Assembly a)
        {
            string n = a.GetName().Name;
            return n == "UnityEngine" || n == "NGUI" || n == "Plugins";
        }

        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
        }

        // A placeholder object (GetComponent adds what is asked for; Find makes missing children), e.g. for scene builders.
        public static GameObject Create(string name, Transform parent = null)
        {
            GameObject g = new GameObject(name);
            g.m_Placeholder = true;
            if (parent != null) g.transform.SetParent(parent, false);
            return g;
        }

        internal static Transform Child(Transform parent, string name)
        {
            GameObject g = new GameObject(name);
            g.m_Placeholder = true;
            g.m_PlaceholderChild = true;
            if (OffNames.Contains(name)) g.SetActive(false);
            g.layer = parent.gameObject.layer;
            g.transform.SetParent(parent, false);
            if (At.TryGetValue(name, out Vector3[] at)) { g.transform.localPosition = at[0]; g.transform.localEulerAngles = at[1]; }
            return g.transform;
        }

        // The owner's child of that name if there is one (two fields naming one object share it), else a new placeholder.
        static Transform ChildOf(Transform owner, string name)
        {
            foreach (Transform c in owner.m_Children) if (c.gameObject.name == name && !c.m_Destroyed) return c;
            return Child(owner, name);
        }

        // The owner's child a bundle text puts this field's placeholder under, else the owner.
        static Transform Holder(Transform owner, string name)
        {
            string other;
            return Under.TryGetValue(name, out other) ? ChildOf(owner, other) : owner;
        }

        static int LengthFor(string field)
        {
            int n;
            if (s_ManifestLengths != null && s_ManifestLengths.TryGetValue(field, out n)) return n;
            if (ArrayLengths.TryGetValue(field, out n)) return n;
            return DefaultArrayLength;
        }

        static bool LeftEmpty(string field)
        {
            int n;
            return s_ManifestLengths != null && s_ManifestLengths.TryGetValue(field, out n) && n == 0;
        }

        static bool StartsInactive(string field)
        {
            int n;
            return s_ManifestLengths != null && s_ManifestLengths.TryGetValue(field, out n) && n == -1;
        }

        static bool StartsDisabled(string field)
        {
            int n;
            return s_ManifestLengths != null && s_ManifestLengths.TryGetValue(field, out n) && n == -2;
        }

        internal static List<MonoBehaviour> s_Deferred;   // while a bundle's prefab gets its components

        internal static void Fill(MonoBehaviour mb)
        {
            if (s_Deferred != null) { s_Deferred.Add(mb); return; }
            GameObject owner = mb.gameObject;
            if (owner.m_Placeholder && Engine.FindMethod(mb.GetType(), "OnTriggerEnter", 1) != null && !owner.m_Components.Exists(c => c is Collider))
            {
                ((BoxCollider)owner.AddComponent(typeof(BoxCollider))).size = Vector3.one * TriggerBoxSize;
            }
            if (s_Depth >= MaxDepth) return;
            s_Depth++;
            Dictionary<string, int> outer = s_ManifestLengths;
            try
            {
                // a component added later to a bundle prefab's copy still gets the bundle's lengths
                for (Transform p = owner.transform; s_ManifestLengths == null && p != null; p = p.m_Parent) s_ManifestLengths = p.gameObject.m_BundleLengths;
                for (Type t = mb.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    if (IsStandIn(t.Assembly)) continue;
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!IsSerialized(f) || f.IsInitOnly) continue;
                        Type ft = f.FieldType;
                        if (f.IsDefined(typeof(HideInInspector), true))
                        {
                            // still serialized: a hidden list or array is there, empty
                            if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && f.GetValue(mb) == null) f.SetValue(mb, Activator.CreateInstance(ft));
                            else if (ft.IsArray && ft.GetArrayRank() == 1 && f.GetValue(mb) == null) f.SetValue(mb, Array.CreateInstance(ft.GetElementType(), 0));
                            continue;
                        }
                        try
                        {
                            if (typeof(Object).IsAssignableFrom(ft))
                            {
                                if ((f.GetValue(mb) as Object) == null && !LeftEmpty(f.Name))
                                {
                                    object v = Make(mb, f.Name, ft, true);
                                    if (v != null) f.SetValue(mb, v);
                                    GameObject g = v is Component c ? c.gameObject : v as GameObject;
                                    if (g != null && StartsInactive(f.Name)) g.SetActive(false);
                                    if (v is Behaviour b && StartsDisabled(f.Name)) b.enabled = false;
                                }
                            }
                            else if (ft.IsArray && ft.GetArrayRank() == 1 && typeof(Object).IsAssignableFrom(ft.GetElementType()))
                            {
                                Array cur = (Array)f.GetValue(mb);
                                bool allNull = cur != null && cur.Length > 0;
                                if (cur != null) foreach (object o in cur) if ((o as Object) != null) allNull = false;
                                if (cur != null && cur.Length > 0 && !allNull) continue;   // an empty initialiser (or one of nulls, e.g. new UILabel[3]) is what the prefab's data replaces
                                int n = allNull ? cur.Length : LengthFor(f.Name);
                                Array a = Array.CreateInstance(ft.GetElementType(), n);
                                for (int i = 0; i < n; i++) a.SetValue(Make(mb, f.Name + "_" + i, ft.GetElementType(), false), i);
                                f.SetValue(mb, a);
                            }
                            else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && typeof(Object).IsAssignableFrom(ft.GetGenericArguments()[0]))
                            {
                                if (f.GetValue(mb) != null) continue;
                                int n = LengthFor(f.Name);
                                IList l = (IList)Activator.CreateInstance(ft);
                                for (int i = 0; i < n; i++) l.Add(Make(mb, f.Name + "_" + i, ft.GetGenericArguments()[0], false));
                                f.SetValue(mb, l);
                            }
                        }
                        catch (Exception e) { Debug.LogWarning("placeholder for " + t.Name + "." + f.Name + ": " + e.Message); }
                    }
                }
            }
            finally { s_Depth--; s_ManifestLengths = outer; }
        }

        static object Make(MonoBehaviour owner, string name, Type type, bool single)
        {
            if (type == typeof(AssetBundle)) return null;
            if (type == typeof(GameObject) || type == typeof(Object)) return ChildOf(Holder(owner.transform, name), name).gameObject;
            if (type == typeof(Transform)) return ChildOf(Holder(owner.transform, name), name);
            if (typeof(Component).IsAssignableFrom(type))
            {
                if (single && typeof(MonoBehaviour).IsAssignableFrom(type) && !IsStandIn(type.Assembly))
                {
                    Component[] near = owner.transform.root.gameObject.GetComponentsInChildren<Component>(true);
                    foreach (Component n in near) if (type.IsInstanceOfType(n) && n != owner && !n.gameObject.m_PlaceholderChild) return n;
                    Object live = Engine.FindObjectOfType(type);
                    if (live != null && !((Component)live).gameObject.m_PlaceholderChild) return live;
                }
                Transform c = ChildOf(Holder(owner.transform, name), name);
                Component comp = c.gameObject.GetComponent(type);   // placeholder: adds the type (or a concrete one)
                Type concrete = comp == null ? GameObject.Concrete(type) : null;
                return concrete != null ? c.gameObject.AddComponent(concrete) : comp;
            }
            if (!type.IsAbstract && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                Object o = (Object)Activator.CreateInstance(type, true);
                o.name = name;
                return o;
            }
            return null;
        }
    }
}
