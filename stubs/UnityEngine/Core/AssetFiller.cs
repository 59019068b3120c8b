// Stand-in for the Unity engine: builds assets and prefabs from Resources JSON and fills the reference fields a scene or prefab would have set.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using LitJson;
using UnityEngine.Events;

namespace UnityEngine.StandIn
{
    internal static class AssetFiller
    {
        const int MaxDepth = 3;

        static bool Has(JsonData d, string key) => d != null && d.IsObject && d.Keys.Contains(key) && d[key] != null;

        internal static Object Build(JsonData data, string name, Action<Object> register)
        {
            if (Has(data, "prefab"))
            {
                List<(Component, JsonData)> pending = new List<(Component, JsonData)>();
                GameObject root = BuildObject(data["prefab"], name, pending);
                register(root);
                Func<string, Type, Object> resolve = (s, t) => Resolve(root, s, t);
                foreach ((Component c, JsonData fields) in pending)
                    JsonFields.FillObject(c, fields, resolve);
                Dictionary<string, Object> made = new Dictionary<string, Object>();
                foreach (GameObject go in Tree(root))
                {
                    foreach (Component c in go.components.ToArray())
                        FillNulls(c, root, made, 1);
                }
                return root;
            }
            Type type = Has(data, "class") ? TypeFinder.Find((string)data["class"]) : null;
            if (type == null || !typeof(Object).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type))
            {
                Debug.LogError("Resources: asset " + name + " names no known class");
                return null;
            }
            Object asset = (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            register(asset);
            if (Has(data, "fields"))
                JsonFields.FillObject(asset, data["fields"], null);
            FillNulls(asset, null, new Dictionary<string, Object>(), 1);
            if (asset is ScriptableObject so)
                ScriptableObject.Enable(so);
            return asset;
        }

        static GameObject BuildObject(JsonData d, string name, List<(Component, JsonData)> pending)
        {
            GameObject go = new GameObject(Has(d, "name") ? (string)d["name"] : name, false);
            if (Has(d, "tag"))
                go.tag = (string)d["tag"];
            if (Has(d, "layer"))
                go.layer = (int)d["layer"];
            if (Has(d, "active"))
                go.SetActive((bool)d["active"]);
            Transform t = go.transform;
            if (Has(d, "position"))
                t.localPosition = (Vector3)JsonFields.Read(d["position"], typeof(Vector3), null, null);
            if (Has(d, "rotation"))
                t.localRotation = Quaternion.Euler((Vector3)JsonFields.Read(d["rotation"], typeof(Vector3), null, null));
            if (Has(d, "scale"))
                t.localScale = (Vector3)JsonFields.Read(d["scale"], typeof(Vector3), null, null);
            if (Has(d, "components"))
            {
                for (int i = 0; i < d["components"].Count; i++)
                {
                    JsonData c = d["components"][i];
                    Type type = Has(c, "type") ? TypeFinder.Find((string)c["type"]) : null;
                    if (type == null || !typeof(Component).IsAssignableFrom(type))
                    {
                        Debug.LogError("Resources: unknown component " + (Has(c, "type") ? (string)c["type"] : "?") + " in " + name);
                        continue;
                    }
                    Component comp = go.AddComponent(type);
                    if (Has(c, "fields"))
                        pending.Add((comp, c["fields"]));
                }
            }
            if (Has(d, "children"))
            {
                for (int i = 0; i < d["children"].Count; i++)
                    BuildObject(d["children"][i], "GameObject", pending).transform.SetParent(t, false);
            }
            return go;
        }

        static Object Resolve(GameObject root, string s, Type type)
        {
            if (!s.StartsWith("#"))
                return Resources.Load(s, type);
            Transform t = s.Length <= 1 ? root.transform : root.transform.Find(s.Substring(1).TrimStart('/'));
            if (t == null)
            {
                Debug.LogError("Resources: no " + s + " in prefab " + root.name);
                return null;
            }
            if (type == typeof(Object) || type == typeof(GameObject))
                return t.gameObject;
            return t.gameObject.GetComponent(type);
        }

        internal static IEnumerable<GameObject> Tree(GameObject root)
        {
            List<GameObject> list = new List<GameObject>();
            Engine.Subtree(root.transform, list);
            return list;
        }

        internal static void FillNulls(object target, GameObject root, Dictionary<string, Object> made, int depth)
        {
            JsonFields.KeptNull.TryGetValue(target, out HashSet<string> keptNull);
            List<(FieldInfo, string)> later = new List<(FieldInfo, string)>();
            foreach (FieldInfo f in JsonFields.SerializedFields(target.GetType()))
            {
                if (keptNull != null && keptNull.Contains(f.Name))
                    continue;
                object value = f.GetValue(target);
                Type ft = f.FieldType;
                // A live object's empty list, array or dictionary (not a Transform, which enumerates its children) takes Resources/<Class>.<field> (its own class first) as a plain JSON value.
                string key = f.DeclaringType.Name + "." + f.Name;
                string own = target.GetType().Name + "." + f.Name;
                if (root != null && (value == null || value is ICollection n && n.Count == 0) && typeof(IEnumerable).IsAssignableFrom(ft) && ft != typeof(string) && !typeof(Object).IsAssignableFrom(ft) && (Resources.Exists(own) || Resources.Exists(key)))
                {
                    later.Add((f, Resources.Exists(own) ? own : key));
                    continue;
                }
                if (value is Object o ? o : value != null)
                    continue;
                // As in Unity's serializer, a null string becomes empty, a null array empty and a
                // serializable class, list or dictionary a new instance; unlike Unity, which
                // leaves a missing reference to an engine object null, such a field here gets
                // whatever Placeholder finds or makes, while depth is at most MaxDepth.
                if (ft == typeof(string))
                    value = "";
                else if (ft.IsArray)
                    value = Array.CreateInstance(ft.GetElementType(), 0);
                else if (typeof(Object).IsAssignableFrom(ft))
                    value = depth <= MaxDepth ? Placeholder(f, root, made, depth) : null;
                else if (ft.IsClass && !ft.IsAbstract && (ft.IsSerializable || typeof(IList).IsAssignableFrom(ft) || typeof(IDictionary).IsAssignableFrom(ft)) && ft.GetConstructor(Type.EmptyTypes) != null)
                {
                    value = Activator.CreateInstance(ft);
                    if (!(value is IEnumerable) && !(value is UnityEventBase) && depth <= MaxDepth)
                        FillNulls(value, null, made, MaxDepth + 1);
                }
                if (value != null)
                    f.SetValue(target, value);
            }
            // Filled last, so an element may name an object made above for this scene: "<Class>.<field>[#Child/Path]".
            foreach ((FieldInfo f, string key) in later)
                f.SetValue(target, JsonFields.Read(Resources.ReadJson(key), f.FieldType, null, (path, t) => Made(made, path, t) ?? Resources.Load(path, t)));
        }

        static Object Made(Dictionary<string, Object> made, string path, Type type)
        {
            string[] p = path.Split('#');
            Transform t = made.TryGetValue(p[0], out Object o) && o ? (o as Component)?.transform ?? (o as GameObject)?.transform : null;
            if (t != null && p.Length > 1)
                t = t.Find(p[1]);
            if (t == null)
                return null;
            return type == typeof(GameObject) || type == typeof(Object) ? t.gameObject : t.GetComponent(type);
        }

        // A scene's own root or a live object kept across scenes (SoundManager, ...) serves a field of its (game) type; engine types get their own.
        static Object Existing(Type ft, Dictionary<string, Object> made)
        {
            if (ft.Assembly == typeof(Object).Assembly)
                return null;
            foreach (KeyValuePair<string, Object> pair in made)
            {
                if (pair.Key.StartsWith("@") && ft.IsInstanceOfType(pair.Value))
                    return pair.Value;
            }
            foreach (Object o in Engine.FindAll(ft, true))
            {
                if (((o as Component)?.gameObject ?? (GameObject)o).transform.root.gameObject.persistent)
                    return o is GameObject go ? go : o;
            }
            return null;
        }

        /// <summary>
        /// Where Unity would leave the reference null, this tries in turn an object already made
        /// for the same Class.field, a Resources file of that name (instantiated under a scene
        /// root), a ScriptableObject asset named after its type or a new one, Camera.main, a
        /// scene-root or persistent object of a game type, then a new GameObject named after the
        /// field.
        /// </summary>
        static Object Placeholder(FieldInfo f, GameObject root, Dictionary<string, Object> made, int depth)
        {
            Type ft = f.FieldType;
            string key = f.DeclaringType.Name + "." + f.Name;
            if (made.TryGetValue(key, out Object done) && done)
                return ft.IsInstanceOfType(done) ? done : null;
            // A file {"field": "<Class>.<field>[#Child/Path]"} names an object made above for this scene, as two fields of a scene may name one object.
            JsonData file = Resources.ReadJson(key);
            if (Has(file, "field"))
                return made[key] = Made(made, (string)file["field"], ft);
            Object value = file != null ? Resources.Load(key, ft) : null;
            // A scene root's asset is made live under the root, as its placeholder would be.
            if (value != null && root != null && !f.Name.EndsWith("Prefab") && (value is GameObject || value is Component))
            {
                string name = (value as GameObject ?? ((Component)value).gameObject).name;
                value = Object.Instantiate(value, root.transform, false);
                // A scene object keeps its asset's name; its fields given as null that a scene root's type serves point at that root, as in the scene.
                GameObject live = value as GameObject ?? ((Component)value).gameObject;
                live.name = name;
                foreach (GameObject g in Tree(live))
                {
                    foreach (Component c in g.components)
                    {
                        foreach (FieldInfo rf in JsonFields.SerializedFields(c.GetType()))
                        {
                            foreach (KeyValuePair<string, Object> pair in made)
                            {
                                if (rf.GetValue(c) == null && typeof(Component).IsAssignableFrom(rf.FieldType) && pair.Key.StartsWith("@") && rf.FieldType.IsInstanceOfType(pair.Value))
                                    rf.SetValue(c, pair.Value);
                            }
                        }
                    }
                }
            }
            if (value == null && typeof(ScriptableObject).IsAssignableFrom(ft) && !ft.IsAbstract)
                value = Resources.Load(ft.Name, ft) ?? ScriptableObject.CreateInstance(ft);
            else if (value == null && ft.Name == "Camera")
                value = (Object)ft.GetProperty("main")?.GetValue(null);
            else if (value == null && (ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft)))
            {
                if (ft.IsAbstract || ft.IsInterface)
                    return null;
                bool template = root == null || f.Name.EndsWith("Prefab");
                Object existing = template || ft.Assembly == typeof(Object).Assembly ? null : Existing(ft, made);
                if (existing != null)
                    return existing;
                GameObject go = new GameObject(f.Name, false);
                value = ft == typeof(GameObject) ? go : typeof(Transform).IsAssignableFrom(ft) ? go.transform : go.AddComponent(ft);
                if (!template)
                    go.transform.SetParent(root.transform, false);
                made[key] = value;
                foreach (Component c in go.components.ToArray())
                    FillNulls(c, template ? go : root, made, depth + 1);
            }
            else if (value == null && !ft.IsAbstract && ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                value = (Object)Activator.CreateInstance(ft, true);
                value.name = f.Name;
            }
            if (value != null)
                made[key] = value;
            return value;
        }
    }
}
