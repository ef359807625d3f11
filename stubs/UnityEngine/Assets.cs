// Stand-in for the Unity engine: assets (textures, audio clips, animation clips, materials), AssetBundle and Resources.
// There is no art: assets are blank objects that keep their state. An asset bundle is a short UTF-8 text naming the
// components of its main asset and array lengths, e.g. `HallUIManager` or
// `Game_40000108.GameManager_40000108 Game_40000108.GameUIManager_40000108 PlayerGroups=6`. Types are found by full
// name (or simple name) across the loaded assemblies. A first token naming an asset type instead of a component
// (`AudioClip`, `Texture2D`, ...) makes the main asset a blank asset of that type; a token `NAME:TYPE` (e.g.
// `Wave:AudioClip`) says what Load(NAME) gives (`NAME:main`: the main asset, as a bundle's prefab loaded by its name);
// any other Load(name) gives a placeholder prefab of that name.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace UnityEngine
{
    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class AudioClip : Object
    {
        public float length { get; set; } = 1f;
    }
    public class AnimationClip : Object
    {
        public float length { get; set; } = 1f;
        public WrapMode wrapMode { get; set; }
    }
    public class Material : Object
    {
        public Texture mainTexture { get; set; }
    }

    public class AssetBundle : Object
    {
        readonly List<Type> m_Types = new List<Type>();
        readonly List<KeyValuePair<string, Type>> m_ChildTypes = new List<KeyValuePair<string, Type>>();   // `Child/Type`
        readonly Dictionary<string, int> m_Lengths = new Dictionary<string, int>();
        readonly Dictionary<string, Object> m_Loaded = new Dictionary<string, Object>();
        readonly Dictionary<string, Type> m_AssetTypes = new Dictionary<string, Type>();
        readonly List<string> m_MainNames = new List<string>();
        Object m_Main;
        Type m_MainType;
        string m_MainName = "MainAsset";

        internal static AssetBundle FromBytes(byte[] bytes)
        {
            if (bytes == null || bytes.Length == 0) { Debug.LogError("AssetBundle: empty data"); return null; }
            AssetBundle b = new AssetBundle();
            string text = Encoding.UTF8.GetString(bytes).Trim('\uFEFF', ' ', '\t', '\r', '\n', '\0');
            foreach (char ch in text)
                if (char.IsControl(ch) && !char.IsWhiteSpace(ch) || ch == '\uFFFD')
                {
                    Debug.LogWarning("AssetBundle: the data (" + bytes.Length + " bytes) is not a bundle text; its main asset is empty");
                    text = "";
                    break;
                }
            bool first = true;
            foreach (string token in text.Split(new[] { ' ', '\t', '\r', '\n', ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = token.IndexOf('=');
                if (eq > 0 && int.TryParse(token.Substring(eq + 1), out int n)) { b.m_Lengths[token.Substring(0, eq)] = n; continue; }
                if (eq > 0 && token.Substring(eq + 1) == "off") { b.m_Lengths[token.Substring(0, eq)] = -1; Placeholders.OffNames.Add(token.Substring(0, eq)); continue; }
                if (eq > 0 && token.Substring(eq + 1) == "disabled") { b.m_Lengths[token.Substring(0, eq)] = -2; continue; }
                if (eq > 0 && token.Substring(eq + 1).StartsWith("under:")) { Placeholders.Under[token.Substring(0, eq)] = token.Substring(eq + 7); continue; }
                if (eq > 0 && token.Substring(eq + 1).StartsWith("at:"))
                {
                    float[] v = Array.ConvertAll((token.Substring(eq + 4) + ":0:0:0:0:0").Split(':'), x => float.Parse(x, CultureInfo.InvariantCulture));
                    Placeholders.At[token.Substring(0, eq)] = new[] { new Vector3(v[0], v[1], v[2]), new Vector3(v[3], v[4], v[5]) };
                    continue;
                }
                int slash = token.LastIndexOf('/');
                if (slash > 0)
                {
                    Type ct = TypeResolver.Find(token.Substring(slash + 1));
                    if (ct != null && typeof(Component).IsAssignableFrom(ct)) b.m_ChildTypes.Add(new KeyValuePair<string, Type>(token.Substring(0, slash), ct));
                    else Debug.LogWarning("AssetBundle: unknown component in '" + token + "'");
                    continue;
                }
                int colon = token.IndexOf(':');
                if (colon > 0 && token.Substring(colon + 1) == "main") { b.m_MainNames.Add(token.Substring(0, colon)); continue; }
                if (colon > 0)
                {
                    Type at = TypeResolver.Find(token.Substring(colon + 1));
                    if (at != null && typeof(Object).IsAssignableFrom(at)) b.m_AssetTypes[token.Substring(0, colon)] = at;
                    else Debug.LogWarning("AssetBundle: unknown type in '" + token + "'");
                    continue;
                }
                Type t = TypeResolver.Find(token);
                if (t != null && first && typeof(Object).IsAssignableFrom(t) && !typeof(Component).IsAssignableFrom(t) && t != typeof(GameObject))
                {
                    b.m_MainType = t; b.m_MainName = t.Name; first = false;
                    continue;
                }
                if (t == null || !typeof(Component).IsAssignableFrom(t)) { Debug.LogWarning("AssetBundle: unknown component '" + token + "'"); continue; }
                b.m_Types.Add(t);
                if (first) { b.m_MainName = t.Name; first = false; }
            }
            b.name = b.m_MainName;
            return b;
        }

        // An inactive template outside the scene, like a prefab; Instantiate makes live copies.
        // A child component (`Child/Type`) that takes presses and has no collider is the screen behind the fish (the sea):
        // its BoxCollider covers the screen.
        internal static GameObject Prefab(string name, IEnumerable<Type> components, Dictionary<string, int> lengths, IEnumerable<KeyValuePair<string, Type>> childComponents = null)
        {
            GameObject g = new GameObject(name);
            g.m_Asset = true;
            g.m_Placeholder = true;
            g.m_BundleLengths = lengths;
            Dictionary<string, int> old = Placeholders.s_ManifestLengths;
            Placeholders.s_ManifestLengths = lengths;
            try
            {
                // all components first, then their placeholders, so fields find their sibling components
                List<MonoBehaviour> added = new List<MonoBehaviour>();
                Placeholders.s_Deferred = added;
                try
                {
                    if (components != null) foreach (Type t in components) g.AddComponent(t);
                    if (childComponents != null)
                        foreach (KeyValuePair<string, Type> kv in childComponents)
                        {
                            GameObject c = g.transform.Find(kv.Key).gameObject;
                            c.AddComponent(kv.Value);
                            if (Engine.FindMethod(kv.Value, "OnPress", 1) != null && !c.m_Components.Exists(x => x is Collider))
                                ((BoxCollider)c.AddComponent(typeof(BoxCollider))).size = new Vector3(10000f, 10000f, 1f);
                        }
                }
                finally { Placeholders.s_Deferred = null; }
                foreach (MonoBehaviour mb in added) Placeholders.Fill(mb);
            }
            finally { Placeholders.s_ManifestLengths = old; }
            return g;
        }

        // A blank asset of the type asked for: a placeholder prefab for GameObject/components, else a new asset object.
        internal static Object Blank(string name, Type type)
        {
            if (type == null || type == typeof(Object) || type == typeof(GameObject)) return Prefab(name, null, null);
            if (typeof(Component).IsAssignableFrom(type)) return Prefab(name, null, null).GetComponent(type);
            if (type.IsAbstract || !typeof(Object).IsAssignableFrom(type)) return null;
            Object o = (Object)Activator.CreateInstance(type, true);
            o.name = name;
            return o;
        }

        public Object mainAsset
        {
            get
            {
                if (m_Destroyed) return null;
                if (m_Main == null) m_Main = m_MainType != null ? Blank(m_MainName, m_MainType) : Prefab(m_MainName, m_Types, m_Lengths, m_ChildTypes);
                return m_Main;
            }
        }
        public Object Load(string name) { return Load(name, name != null && m_AssetTypes.TryGetValue(name, out Type t) ? t : typeof(Object)); }
        public Object Load(string name, Type type)
        {
            if (m_Destroyed) return null;
            if (m_MainNames.Contains(name)) return mainAsset;
            string key = name + "|" + (type == null ? "" : type.FullName);
            if (m_Loaded.TryGetValue(key, out Object o) && o != null) return o;
            o = Blank(name, type);
            m_Loaded[key] = o;
            return o;
        }
        public Object[] LoadAll()
        {
            List<Object> r = new List<Object> { mainAsset };
            foreach (Object o in m_Loaded.Values) if (o != null && !r.Contains(o)) r.Add(o);
            return r.ToArray();
        }
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
            {
                if (m_Main != null) Engine.DestroyNow(m_Main);
                foreach (Object o in m_Loaded.Values) { GameObject g = o as GameObject ?? (o as Component)?.gameObject; Engine.DestroyNow(g != null ? g : o); }
            }
            m_Loaded.Clear();
            m_Main = null;
            m_Destroyed = true;
        }

        public static AssetBundle CreateFromMemoryImmediate(byte[] binary) { return FromBytes(binary); }
        public static AssetBundleCreateRequest CreateFromMemory(byte[] binary)
        {
            return new AssetBundleCreateRequest { m_Bundle = FromBytes(binary), m_Done = true };
        }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        internal AssetBundle m_Bundle;
        public AssetBundle assetBundle { get { return m_Bundle; } }
    }

    // Nothing is in Resources: Load gives a placeholder prefab (a GameObject) named after the path's last part,
    // or a blank asset of the type asked for.
    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = path + "|" + systemTypeInstance?.FullName;
            if (s_Loaded.TryGetValue(key, out Object o) && o != null) return o;
            string name = path == null ? "" : path.Substring(path.LastIndexOf('/') + 1);
            o = AssetBundle.Blank(name, systemTypeInstance);
            s_Loaded[key] = o;
            return o;
        }
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { m_Done = true }; }
    }

    // Finds a type by full name (or, failing that, by simple name) across the loaded assemblies.
    internal static class TypeResolver
    {
        static readonly Dictionary<string, Type> s_Cache = new Dictionary<string, Type>();
        public static Type Find(string name)
        {
            lock (s_Cache)
            {
                if (s_Cache.TryGetValue(name, out Type t)) return t;
                foreach (var a in AppDomain.CurrentDomain.GetAssemblies()) { t = a.GetType(name, false); if (t != null) break; }
                if (t == null)
                    foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
                    {
                        Type[] types;
                        try { types = a.GetTypes(); } catch (System.Reflection.ReflectionTypeLoadException e) { types = e.Types; }
                        foreach (Type c in types) if (c != null && c.Name == name) { t = c; break; }
                        if (t != null) break;
                    }
                if (t != null) s_Cache[name] = t;
                return t;
            }
        }
    }
}
