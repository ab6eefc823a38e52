// Stand-in for Unity's asset database: blank placeholder assets named by key, and prefab stand-ins built from game classes.
// A prefab key "a/b/Name.prefab" gives an inactive asset root "Name" carrying the component class Name (any namespace),
// with a child object per serialized Unity-object field (4 for arrays/lists). StreamingAssets/Views.json adjusts this,
// one optional entry per prefab file name:
// { "Name": { "class": "OtherClass",              root component class instead of Name
//             "counts": { "field": 2 },            element count of an array/list field
//             "values": { "field": <json> },       inspector values (or settable properties, e.g. sizeDelta) of the root component
//                                                  (or of a ScriptableObject asset of that name) (a string for a
//                                                  Unity-object field loads that asset key, e.g. another prefab)
//             "children": { "a/b": "Type" },       extra child object (path under the root) with a component, or
//                                                  { "a/b": { "Type": { "field": <json> } } } components with values
//                                                  (a field's object "b" next to "a" moves under "a"); a child
//                                                  component takes "counts" from the entry named after its class
//                                                  A Unity-object value "@a/b" is the object at a/b in this prefab.
//             "inactive": [ "a/b" ],               children saved inactive
//             "tags": { "a/b": "Tag" },            children's (or, for "", the root's) tag
//             "onClick": { "a/b": "Method" } } }   that child's UnityEngine.UI.Button calls the root component's public method
// A texture's entry { "opaque": [u0, v0, u1, v1] } makes that UV rectangle of its blank placeholder opaque white (mask art).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    internal static class AssetStore
    {
        sealed class View
        {
            public string @class;
            public Dictionary<string, int> counts;
            public Dictionary<string, JToken> values;
            public Dictionary<string, JToken> children;
            public Dictionary<string, string> onClick;
            public List<string> inactive;
            public Dictionary<string, string> tags;
            public float[] opaque;
        }

        const int MaxDepth = 3;
        static Dictionary<string, View> s_Views;
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
        internal static readonly List<Object> Loaded = new List<Object>();

        internal static Object Load(string key, Type type)
        {
            bool prefab = type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
            string cacheKey = prefab ? key : key + "|" + type.FullName;
            if (!s_Cache.TryGetValue(cacheKey, out var o) || !Object.Alive(o))
            {
                o = prefab ? Prefab(key) : Placeholder(type, Path.GetFileNameWithoutExtension(key));
                s_Cache[cacheKey] = o;
            }
            return o is GameObject go && type != typeof(GameObject) ? go.GetComponent(type) : o;
        }

        static Object Placeholder(Type type, string name)
        {
            type = Concrete(type);
            if (type == null) return null;
            var o = (Object)Cloner.NewData(type, 0);
            o.name = name;
            Loaded.Add(o);
            if (o is Texture tex && Views().TryGetValue(name, out var v) && v.opaque != null)
                for (int i = 0; i < tex.pixels.Length; i++)
                {
                    float u = (i % tex.width + 0.5f) / tex.width, w = (i / tex.width + 0.5f) / tex.height;
                    if (u >= v.opaque[0] && u < v.opaque[2] && w >= v.opaque[1] && w < v.opaque[3]) tex.pixels[i] = Color.white;
                }
            if (o is ScriptableObject && Views().TryGetValue(name, out var sv)) SetValues(o, name, sv.values, null);
            return o;
        }

        static readonly Assembly s_Engine = typeof(Object).Assembly;

        // An abstract type's first concrete subclass by name (e.g. TMP_Text's TextMeshProUGUI).
        static Type Concrete(Type type) => !type.IsAbstract ? type : type.Assembly.GetTypes().Where(t => !t.IsAbstract && type.IsAssignableFrom(t)).OrderBy(t => t.Name).FirstOrDefault();

        internal static Type FindType(string name)
        {
            if (s_Types.TryGetValue(name, out var t)) return t;
            string engine = s_Engine.GetName().Name;
            var all = System.Runtime.Loader.AssemblyLoadContext.GetLoadContext(s_Engine).Assemblies.Where(a => a == s_Engine || a.GetReferencedAssemblies().Any(r => r.Name == engine))
                .OrderBy(a => a == s_Engine).SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null).ToArray(); } });
            return s_Types[name] = all.FirstOrDefault(x => x.FullName == name) ?? all.FirstOrDefault(x => x.Name == name && typeof(Object).IsAssignableFrom(x));
        }

        static Dictionary<string, View> Views()
        {
            string file = Path.Combine(Application.streamingAssetsPath, "Views.json");
            return s_Views ??= File.Exists(file) ? JsonConvert.DeserializeObject<Dictionary<string, View>>(File.ReadAllText(file)) : new Dictionary<string, View>();
        }

        static GameObject Prefab(string key)
        {
            string name = Path.GetFileNameWithoutExtension(key);
            Views().TryGetValue(name, out var view);
            var root = new GameObject(name, true, true);
            Loaded.Add(root);
            var type = FindType(view?.@class ?? name);
            var main = type != null && !type.IsAbstract && typeof(Component).IsAssignableFrom(type) ? root.AddComponent(type) : null;
            SetValues(main, name, view?.values, root);
            if (main != null) Fill(main, 0, view?.counts);
            if (view == null) return root;
            foreach (var kv in view.children ?? new Dictionary<string, JToken>())
            {
                var child = Child(root, kv.Key);
                foreach (var p in kv.Value as JObject ?? new JObject { [(string)kv.Value] = null })
                {
                    var ct = FindType(p.Key);
                    if (ct == null) { Debug.LogWarning($"Views.json: no type {p.Key}"); continue; }
                    var c = child.GetComponent(ct);
                    bool fresh = c == null;
                    if (fresh) c = child.AddComponent(ct);
                    SetValues(c, kv.Key, (p.Value as JObject)?.ToObject<Dictionary<string, JToken>>(), root);
                    if (fresh) Fill(c, 1, s_Views.TryGetValue(ct.Name, out var cv) ? cv.counts : null);
                }
            }
            foreach (var path in view.inactive ?? new List<string>()) Child(root, path).SetActive(false);
            foreach (var kv in view.tags ?? new Dictionary<string, string>()) Child(root, kv.Key).tag = kv.Value;
            var button = FindType("UnityEngine.UI.Button");
            foreach (var kv in view.onClick ?? new Dictionary<string, string>())
            {
                var target = Child(root, kv.Key);
                if (target.GetComponent(button) == null) target.AddComponent(button);
                string path = kv.Key, method = kv.Value;
                (root.m_OnInstantiate ??= new List<Action<GameObject>>()).Add(clone => Wire(clone, path, method, button, type));
            }
            return root;
        }

        static void SetValues(Object main, string name, Dictionary<string, JToken> values, GameObject root)
        {
            foreach (var kv in values ?? new Dictionary<string, JToken>())
            {
                var f = main == null ? null : Cloner.SerializedFields(main.GetType()).FirstOrDefault(x => x.Name == kv.Key);
                var p = f == null ? main?.GetType().GetProperty(kv.Key) : null;
                if (p != null && p.CanWrite) p.SetValue(main, Convert(kv.Value, p.PropertyType, root));
                else if (f == null) Debug.LogWarning($"Views.json: {name} has no field {kv.Key}");
                else f.SetValue(main, Convert(kv.Value, f.FieldType, root));
            }
        }

        static object Convert(JToken value, Type t, GameObject root)
        {
            string s = value.ToString();
            var at = s.StartsWith("@") ? root.transform.Find(s.Substring(1))?.gameObject : null;
            if (at != null) return t == typeof(GameObject) ? at : at.GetComponent(t);
            if (typeof(Object).IsAssignableFrom(t)) return Load(s, t);
            Type e = Cloner.ListElement(t);
            if (e != null && typeof(Object).IsAssignableFrom(e) && value is JArray a) return Cloner.NewList(t, a.Select(x => Convert(x, e, root)).ToArray());
            return value.ToObject(t);
        }

        static void Wire(GameObject clone, string path, string method, Type button, Type type)
        {
            var owner = clone.GetComponent(type);
            var mi = owner?.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance, null, Type.EmptyTypes, null);
            var btn = (path == "" ? clone.transform : clone.transform.Find(path))?.gameObject.GetComponent(button);
            if (mi == null || btn == null) { Debug.LogWarning($"Views.json: cannot wire {path} to {method}"); return; }
            object evt = button.GetProperty("onClick")?.GetValue(btn) ?? button.GetField("onClick")?.GetValue(btn);
            var add = evt.GetType().GetMethod("AddListener");
            add.Invoke(evt, new object[] { Delegate.CreateDelegate(add.GetParameters()[0].ParameterType, owner, mi) });
        }

        static GameObject Child(GameObject root, string path)
        {
            var t = root.transform;
            if (path != "")
                foreach (var part in path.Split('/'))
                {
                    var next = t.Find(part) ?? t.parent?.Find(part);
                    if (next == null) next = NewChild(t.gameObject, part).transform;
                    else next.SetParent(t, false);
                    t = next;
                }
            return t.gameObject;
        }

        static GameObject NewChild(GameObject parent, string name)
        {
            var g = new GameObject(name, true, true);
            g.transform.SetParent(parent.transform, false);
            return g;
        }

        // Gives each empty serialized Unity-object field of a game component a child object or placeholder asset.
        static void Fill(Component comp, int depth, Dictionary<string, int> counts)
        {
            if (Cloner.IsEngine(comp.GetType()) || depth > MaxDepth) return;
            foreach (var f in Cloner.SerializedFields(comp.GetType()))
            {
                if (f.IsDefined(typeof(HideInInspector), false)) continue;
                Type ft = f.FieldType;
                object cur = f.GetValue(comp);
                Type elem = Cloner.ListElement(ft);
                if (elem != null && typeof(Object).IsAssignableFrom(elem) && (cur == null || ((IList)cur).Count == 0))
                {
                    int n = counts != null && counts.TryGetValue(f.Name, out var c) ? c : 4;
                    var items = Enumerable.Range(0, n).Select(i => Make(comp.gameObject, f.Name + i, elem, depth)).ToArray();
                    f.SetValue(comp, Cloner.NewList(ft, items));
                }
                else if (elem != null && counts != null && counts.TryGetValue(f.Name, out var m) && (cur == null || ((IList)cur).Count == 0))
                    f.SetValue(comp, Cloner.NewList(ft, Enumerable.Range(0, m).Select(i => elem == typeof(string) ? "" : elem.IsValueType ? Activator.CreateInstance(elem) : Cloner.NewData(elem, 1)).ToArray()));
                else if (typeof(Object).IsAssignableFrom(ft) && !Object.Alive((Object)cur))
                    f.SetValue(comp, Ancestor(comp.transform, ft) ?? Make(comp.gameObject, f.Name, ft, depth));
            }
        }

        // A game-class field whose class an ancestor (or the object itself) carries refers to it, as a prefab's back-references do.
        static Object Ancestor(Transform t, Type ft)
        {
            if (Cloner.IsEngine(ft) || !typeof(Component).IsAssignableFrom(ft)) return null;
            for (; t != null; t = t.parent)
                if (t.gameObject.GetComponent(ft) is Component c) return c;
            return null;
        }

        static Object Make(GameObject parent, string name, Type t, int depth)
        {
            if (t != typeof(GameObject) && !typeof(Component).IsAssignableFrom(t)) return Placeholder(t, name);
            if (Cloner.IsEngine(t)) t = Concrete(t);
            if (t == null || t.IsAbstract || t.IsInterface) return null;
            var child = NewChild(parent, name);
            if (t == typeof(GameObject)) return child;
            if (typeof(Transform).IsAssignableFrom(t)) return child.transform;
            var c = child.AddComponent(t);
            Fill(c, depth + 1, null);
            return c;
        }
    }
}
