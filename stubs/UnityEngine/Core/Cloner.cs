// Stand-in for the Unity engine: Instantiate, copying a GameObject tree and its components' serialized state.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine.StandIn
{
    internal static class Cloner
    {
        static readonly Dictionary<Type, FieldInfo[]> copyCache = new Dictionary<Type, FieldInfo[]>();
        static readonly HashSet<Type> core = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(RectTransform), typeof(ScriptableObject) };

        internal static Object Clone(Object original, Transform parent, bool worldStays, Tuple<Vector3, Quaternion> place)
        {
            if (!original)
                throw new ArgumentException("The Object you want to instantiate is null.");
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            if (!(original is GameObject) && !(original is Component))
            {
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                map[original] = copy;
                CopyFields(original, copy, map, 0);
                copy.name = original.name + "(Clone)";
                if (copy is ScriptableObject so)
                    ScriptableObject.Enable(so);
                return copy;
            }
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            GameObject root = CloneTree(src, map);
            root.name = src.name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
            {
                if (pair.Key is Component c && !(c is Transform))
                    CopyFields(c, pair.Value, map, 0);
            }
            Transform t = root.transform;
            if (place == null && (worldStays || parent == null))
            {
                t.localPosition = src.transform.position;
                t.localRotation = src.transform.rotation;
                t.localScale = src.transform.lossyScale;
            }
            if (parent != null)
                t.SetParent(parent, worldStays);
            if (place != null)
            {
                t.position = place.Item1;
                t.rotation = place.Item2;
            }
            if (parent == null || parent.gameObject.live)
                Engine.MakeLive(root);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            GameObject go = new GameObject(src.name, false);
            go.tag = src.tag;
            go.layer = src.layer;
            go.SetActive(src.activeSelf);
            map[src] = go;
            foreach (Component c in src.components)
            {
                if (c.destroyed)
                    continue;
                Component copy;
                if (c is Transform st)
                {
                    Transform tt = go.transform;
                    tt.localPosition = st.localPosition;
                    tt.localRotation = st.localRotation;
                    tt.localScale = st.localScale;
                    // Only sizeDelta and pivot carry over to a cloned RectTransform here, besides
                    // the local pose. Unity's Instantiate copies the whole serialized layout of a
                    // RectTransform, anchors included.
                    if (st is RectTransform sr && tt is RectTransform tr)
                    {
                        tr.sizeDelta = sr.sizeDelta;
                        tr.pivot = sr.pivot;
                    }
                    copy = tt;
                }
                else
                {
                    copy = (Component)Activator.CreateInstance(c.GetType(), true);
                    copy.gameObject = go;
                    go.components.Add(copy);
                    if (c is Behaviour b)
                        ((Behaviour)copy).enabled = b.enabled;
                }
                map[c] = copy;
            }
            foreach (Transform child in src.transform.children)
            {
                if (!child.destroyed)
                    CloneTree(child.gameObject, map).transform.SetParent(go.transform, false);
            }
            return go;
        }

        static FieldInfo[] Fields(Type type)
        {
            if (copyCache.TryGetValue(type, out FieldInfo[] found))
                return found;
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && !core.Contains(t) && t != typeof(object); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (engineType ? !f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType) : JsonFields.IsSerialized(f))
                        list.Add(f);
                }
            }
            return copyCache[type] = list.ToArray();
        }

        static readonly object Skip = new object();

        static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            foreach (FieldInfo f in Fields(src.GetType()))
            {
                object v = Copy(f.GetValue(src), map, depth);
                if (v == Skip)
                    v = f.DeclaringType.Assembly == typeof(Object).Assembly ? f.GetValue(src) : f.GetValue(dst);
                f.SetValue(dst, v);
            }
        }

        static object Keep(object v, Dictionary<object, object> map, int depth)
        {
            object c = Copy(v, map, depth + 1);
            return c == Skip ? v : c;
        }

        static object Copy(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum)
                return v;
            if (v is Object o)
                return map.TryGetValue(o, out object m) ? m : o;
            if (v is UnityEventBase ev)
                return ev.CloneWith(x => x != null && map.TryGetValue(x, out object mx) ? (Object)mx : x);
            if (depth > 10)
                return v;
            if (v is Array arr)
            {
                Array copy = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++)
                    copy.SetValue(Keep(arr.GetValue(i), map, depth), i);
                return copy;
            }
            Type type = v.GetType();
            if (v is IDictionary dict)
            {
                IDictionary copy = (IDictionary)Activator.CreateInstance(type, true);
                foreach (DictionaryEntry e in dict)
                    copy[e.Key] = Keep(e.Value, map, depth);
                return copy;
            }
            if (v is IList list && type.IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(type, true);
                foreach (object item in list)
                    copy.Add(Keep(item, map, depth));
                return copy;
            }
            if (type.IsValueType)
                return v;
            if (!type.IsSerializable || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
                return Skip;
            object obj = Activator.CreateInstance(type, true);
            CopyFields(v, obj, map, depth + 1);
            return obj;
        }
    }
}
