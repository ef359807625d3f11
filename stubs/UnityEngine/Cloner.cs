// Stand-in for the Unity engine: Object.Instantiate (deep copy of the object, its children and the serialized fields of
// its components; references into the copied hierarchy are pointed at the copies).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Instantiate(Object original)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            if (src == null)
            {
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                map[original] = copy;
                CopyFields(original, copy, map, true);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CloneTree(src, null, map, pairs);
            root.name = src.name + "(Clone)";
            if (src.transform.m_Parent != null)
            {
                root.transform.localPosition = src.transform.position;
                root.transform.localRotation = src.transform.rotation;
            }
            foreach (var p in pairs)
            {
                CopyFields(p.Key, p.Value, map, false);
                if (p.Key is Behaviour b) ((Behaviour)p.Value).m_Enabled = b.m_Enabled;
            }
            foreach (GameObject g in Engine.Subtree(root))
                foreach (Component c in g.m_Components.ToArray())
                    if (c is MonoBehaviour mb)
                    {
                        Engine.Behaviours.Add(mb);
                        Engine.PendingStart.Add(mb);
                    }
            foreach (GameObject g in Engine.Subtree(root))
                if (g.activeInHierarchy)
                    foreach (Component c in g.m_Components.ToArray())
                        if (c is MonoBehaviour mb && !mb.m_Destroyed) Engine.Activate(mb);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject dst = new GameObject(src.name);
            dst.m_ActiveSelf = src.m_ActiveSelf;
            dst.m_Placeholder = src.m_Placeholder;
            dst.m_PlaceholderChild = src.m_PlaceholderChild;
            dst.m_BundleLengths = src.m_BundleLengths;
            dst.layer = src.layer;
            dst.tag = src.tag;
            Transform st = src.transform, dt = dst.transform;
            dt.localPosition = st.localPosition; dt.localRotation = st.localRotation; dt.localScale = st.localScale;
            if (parent != null) { dt.m_Parent = parent; parent.m_Children.Add(dt); }
            map[src] = dst;
            map[st] = dt;
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.m_GameObject = dst;
                dst.m_Components.Add(n);
                map[c] = n;
                pairs.Add(new KeyValuePair<Component, Component>(c, n));
            }
            foreach (Transform child in st.m_Children.ToArray())
                if (!child.m_Destroyed) CloneTree(child.gameObject, dt, map, pairs);
            return dst;
        }

        // Serialized fields: public or [SerializeField] for project types; every field for the stand-ins' own types
        // (they keep their state in plain fields). Engine bookkeeping (Object/Component/Behaviour/MonoBehaviour) is skipped.
        static void CopyFields(object src, object dst, Dictionary<object, object> map, bool asset)
        {
            for (Type t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                if (t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Transform)) break;
                if (t == typeof(Object)) { if (!asset) break; }
                bool all = Placeholders.IsStandIn(t.Assembly);
                foreach (FieldInfo f in t.GetFields(Declared))
                {
                    if (f.IsStatic || f.IsLiteral) continue;
                    if (!all && !Placeholders.IsSerialized(f)) continue;
                    if (!all && !Serializable(f.FieldType)) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), map, 0, all));
                }
            }
        }

        static bool Serializable(Type t)
        {
            if (typeof(Delegate).IsAssignableFrom(t)) return false;
            // Any struct counts here, while Unity serializes a struct from the project only when
            // it carries [Serializable].
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            // Nested collections such as List<int[]> pass this check, though Unity does not
            // serialize them.
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsInterface && t.Namespace?.StartsWith("System") != true;
        }

        static object CopyValue(object v, Dictionary<object, object> map, int depth, bool all)
        {
            // A null stays null here, while Unity's serializer never leaves a serialized field of
            // a plain [Serializable] class null after a copy; it puts a new instance there.
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
            Type t = v.GetType();
            if (t.IsValueType || v is string) return v;
            // An object reached twice comes back as the same copy, so sharing survives; Unity's
            // serializer writes plain classes inline, so its clone gets a separate copy for each
            // field.
            if (map.TryGetValue(v, out object seen)) return seen;
            if (v is Delegate d)
            {
                Delegate r = null;
                foreach (Delegate part in d.GetInvocationList())
                {
                    Delegate p = part;
                    if (part.Target is Object target && map.TryGetValue(target, out object nt) && !part.Method.IsStatic)
                        p = Delegate.CreateDelegate(part.GetType(), nt, part.Method);
                    r = Delegate.Combine(r, p);
                }
                return r;
            }
            // Past four levels of nesting, the original object is shared, not copied, while
            // Unity's serializer goes down ten levels.
            if (depth > 4) return v;
            if (v is Array a)
            {
                if (a.Rank != 1) return v;
                Array na = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = na;
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth + 1, all), i);
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList nl = (IList)Activator.CreateInstance(t);
                map[v] = nl;
                foreach (object e in (IList)v) nl.Add(CopyValue(e, map, depth + 1, all));
                return nl;
            }
            bool deep = t.IsDefined(typeof(SerializableAttribute), false) || Placeholders.IsStandIn(t.Assembly);
            if (!deep || t.Namespace?.StartsWith("System") == true) return v;
            object copy = RuntimeHelpers.GetUninitializedObject(t);
            map[v] = copy;
            for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                foreach (FieldInfo f in bt.GetFields(Declared))
                    if (!f.IsStatic && !f.IsLiteral) f.SetValue(copy, CopyValue(f.GetValue(v), map, depth + 1, all));
            return copy;
        }
    }
}
