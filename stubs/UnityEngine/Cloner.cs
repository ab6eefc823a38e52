// Stand-in for Unity's serializer as Instantiate and AddComponent use it: default field values and deep copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly object Skip = new object();
        static bool s_Odin; // Odin's serializer also keeps plain classes that are not [Serializable]
        static readonly Assembly s_Engine = typeof(Object).Assembly;
        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static bool IsEngine(Type t) => t.Assembly == s_Engine;

        static bool IsCore(Type t) => t == typeof(object) || t == typeof(ValueType) || t == typeof(Object) || t == typeof(Component)
            || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject) || typeof(Transform).IsAssignableFrom(t);

        // Fields Unity would serialize: every field of an engine stand-in type; public or [SerializeField] fields of game types.
        internal static FieldInfo[] SerializedFields(Type type)
        {
            if (s_Fields.TryGetValue(type, out var fs)) return fs;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && !IsCore(t); t = t.BaseType)
                foreach (var f in t.GetFields(Fields))
                    if (!f.IsNotSerialized && (IsEngine(t) || !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))))
                        list.Add(f);
            return s_Fields[type] = list.ToArray();
        }

        static bool IsDataClass(Type t) => !t.IsAbstract && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
            && (IsEngine(t) || (t.Attributes & TypeAttributes.Serializable) != 0 && t.Namespace?.StartsWith("System") != true);

        internal static Type ListElement(Type t) => t.IsArray && t.GetArrayRank() == 1 ? t.GetElementType()
            : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;

        internal static object NewList(Type listType, IList items)
        {
            var e = ListElement(listType);
            if (listType.IsArray)
            {
                var a = Array.CreateInstance(e, items.Count);
                items.CopyTo(a, 0);
                return a;
            }
            var l = (IList)Activator.CreateInstance(listType);
            foreach (var i in items) l.Add(i);
            return l;
        }

        // What Unity's serializer leaves in a fresh game object's fields: "" strings, empty lists, data classes created.
        internal static void InitSerialized(object o, int depth = 0)
        {
            // This stops below depth 8, while Unity's serializer nests data classes up to ten
            // levels.
            if (IsEngine(o.GetType()) || depth > 7) return;
            foreach (var f in SerializedFields(o.GetType()))
            {
                if (f.GetValue(o) != null) continue;
                Type t = f.FieldType;
                if (t == typeof(string)) f.SetValue(o, "");
                else if (ListElement(t) != null) f.SetValue(o, NewList(t, new object[0]));
                else if (IsDataClass(t) && !IsEngine(t)) f.SetValue(o, NewData(t, depth + 1));
            }
        }

        internal static object NewData(Type t, int depth)
        {
            object o;
            try { o = Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { o = RuntimeHelpers.GetUninitializedObject(t); }
            InitSerialized(o, depth);
            return o;
        }

        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                var copy = (Object)NewData(original.GetType(), 8);
                map[original] = copy;
                CopyFields(original, copy, map);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var root = CloneTree(src, map);
            foreach (var kv in map.ToArray())
                if (kv.Key is Component c && !(c is Transform))
                {
                    s_Odin = c is Sirenix.OdinInspector.SerializedMonoBehaviour;
                    CopyFields(c, kv.Value, map);
                    s_Odin = false;
                }
            root.name = src.name + "(Clone)";
            bool active = root.m_ActiveSelf;
            root.m_ActiveSelf = false;
            root.m_IsAsset = false;
            if (parent == null || worldPositionStays)
            {
                root.transform.position = position ?? src.transform.position;
                root.transform.rotation = rotation ?? src.transform.rotation;
            }
            if (parent != null) root.transform.SetParent(parent, worldPositionStays);
            else EngineHost.s_Roots.Add(root.transform);
            if (root.m_OnInstantiate != null) foreach (var hook in root.m_OnInstantiate) hook(root);
            root.m_ActiveSelf = active;
            if (root.activeInHierarchy) EngineHost.HierarchyChanged(root);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var g = new GameObject(src.name, true, src.transform is RectTransform)
            {
                m_ActiveSelf = src.m_ActiveSelf, tag = src.tag, layer = src.layer, m_OnInstantiate = src.m_OnInstantiate
            };
            g.transform.CopyFrom(src.transform);
            map[src] = g;
            map[src.transform] = g.transform;
            foreach (var c in src.m_Components.Skip(1).Where(Object.Alive).ToArray())
            {
                var saved = Component.s_Owner;
                Component n;
                try
                {
                    Component.s_Owner = g;
                    n = (Component)Activator.CreateInstance(c.GetType(), true);
                }
                finally { Component.s_Owner = saved; }
                n.m_GameObject = g;
                g.m_Components.Add(n);
                if (n is Behaviour b) { b.m_Enabled = ((Behaviour)c).m_Enabled; EngineHost.s_Behaviours.Add(b); }
                map[c] = n;
            }
            foreach (var t in src.transform.m_Children.ToArray())
            {
                var child = CloneTree(t.gameObject, map);
                child.m_IsAsset = false;
                child.transform.m_Parent = g.transform;
                g.transform.m_Children.Add(child.transform);
            }
            return g;
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            foreach (var f in SerializedFields(src.GetType()))
            {
                var v = CopyValue(f.GetValue(src), map);
                if (v != Skip) f.SetValue(dst, v);
            }
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            // A null stays null here, while Unity's serializer gives a null data-class field a new
            // instance and a null list an empty one.
            if (v == null) return null;
            if (v is Object uo) return map.TryGetValue(uo, out var m) ? m : uo;
            if (v is Delegate) return Skip;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is decimal) return v;
            if (map.TryGetValue(v, out var done)) return done;
            // Dictionaries are copied here for every type, while Unity's own serializer does not
            // keep dictionary fields.
            if (ListElement(t) != null || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                var items = new ArrayList();
                if (v is IDictionary d)
                {
                    var nd = (IDictionary)Activator.CreateInstance(t);
                    map[v] = nd;
                    foreach (DictionaryEntry e in d)
                    {
                        object k = CopyValue(e.Key, map), val = CopyValue(e.Value, map);
                        if (k != Skip && k != null && val != Skip) nd[k] = val;
                    }
                    return nd;
                }
                foreach (var e in (IList)v) { var c = CopyValue(e, map); if (c != Skip) items.Add(c); }
                if (t.IsArray && items.Count != ((IList)v).Count) return Skip;
                return map[v] = NewList(t, items);
            }
            if (t.IsValueType && (IsEngine(t) || t.IsGenericType)) return v;
            if (!IsDataClass(t) && !(s_Odin && t.IsClass && !typeof(Delegate).IsAssignableFrom(t))) return Skip;
            object copy = t.IsValueType ? RuntimeHelpers.GetUninitializedObject(t) : NewData(t, 8);
            map[v] = copy;
            CopyFields(v, copy, map);
            return copy;
        }
    }
}
