// Stand-in for the Unity engine: Unity's serialization field rules, reading (over LitJson) and writing JSON.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using LitJson;
using UnityEngine.Events;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public static class JsonFields
    {
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        public static void Fill(object target, string json) => FillObject(target, JsonMapper.ToObject(json), null);

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json))
                return null;
            return Read(JsonMapper.ToObject(json), type, null, null);
        }

        public static string ToJson(object obj, bool pretty)
        {
            if (obj == null)
                return "";
            StringBuilder sb = new StringBuilder();
            WriteObject(obj, sb, pretty ? 0 : -1);
            return sb.ToString();
        }

        public static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType))
                return false;
            // Unlike Unity, the field's type need not carry [Serializable]: any public or
            // [SerializeField] field that passes the checks above is read and written.
            return f.IsPublic || HasAttribute(f, "SerializeField");
        }

        internal static bool HasAttribute(MemberInfo m, string name)
        {
            foreach (CustomAttributeData a in m.GetCustomAttributesData())
            {
                if (a.AttributeType.Name == name || a.AttributeType.Name == name + "Attribute")
                    return true;
            }
            return false;
        }

        public static FieldInfo[] SerializedFields(Type type)
        {
            if (fieldCache.TryGetValue(type, out FieldInfo[] found))
                return found;
            List<FieldInfo> list = new List<FieldInfo>();
            if (type.BaseType != null && type.BaseType != typeof(object) && type.BaseType != typeof(ValueType))
                list.AddRange(SerializedFields(type.BaseType));
            foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (IsSerialized(f))
                    list.Add(f);
            }
            return fieldCache[type] = list.ToArray();
        }

        static FieldInfo FindField(Type type, string key)
        {
            FieldInfo[] fields = SerializedFields(type);
            foreach (FieldInfo f in fields)
            {
                if (f.Name == key)
                    return f;
            }
            foreach (FieldInfo f in fields)
            {
                foreach (Serialization.FormerlySerializedAsAttribute a in f.GetCustomAttributes(typeof(Serialization.FormerlySerializedAsAttribute), false))
                {
                    if (a.oldName == key)
                        return f;
                }
            }
            return null;
        }

        // Reference fields the data sets to null stay null: no placeholder fills them.
        internal static readonly System.Runtime.CompilerServices.ConditionalWeakTable<object, HashSet<string>> KeptNull = new System.Runtime.CompilerServices.ConditionalWeakTable<object, HashSet<string>>();

        internal static void FillObject(object target, JsonData data, Func<string, Type, Object> resolve)
        {
            if (data == null || !data.IsObject)
                return;
            Type type = target.GetType();
            foreach (string key in data.Keys)
            {
                if (key.StartsWith("$"))
                    continue;
                FieldInfo f = FindField(type, key);
                if (f != null)
                {
                    f.SetValue(target, Read(data[key], f.FieldType, f.GetValue(target), resolve));
                    if (data[key] == null && typeof(Object).IsAssignableFrom(f.FieldType))
                        KeptNull.GetOrCreateValue(target).Add(f.Name);
                    continue;
                }
                // A key that matches no field falls back to a public property, which Unity's
                // JsonUtility never reads.
                PropertyInfo p = type.GetProperty(key, BindingFlags.Instance | BindingFlags.Public);
                if (p == null || p.GetIndexParameters().Length > 0)
                    continue;
                object cur = p.CanRead ? p.GetValue(target) : null;
                object value = Read(data[key], p.PropertyType, cur, resolve);
                if (p.CanWrite)
                    p.SetValue(target, value);
            }
        }

        internal static object Read(JsonData d, Type type, object existing, Func<string, Type, Object> resolve)
        {
            if (d == null)
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type == typeof(string))
                return d.IsString ? (string)d : Convert.ToString(Prim(d), Inv);
            if (type.IsEnum)
                return ReadEnum(d, type);
            if (type.IsPrimitive || type == typeof(decimal))
                return Convert.ChangeType(Prim(d), type, Inv);
            if (type == typeof(object))
                return Prim(d);
            // An object reference is read as a path, resolved through the resolver or
            // Resources.Load, and written back as its assetPath; Unity's JsonUtility uses an
            // instance ID instead.
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (!d.IsString || string.IsNullOrEmpty((string)d))
                    return null;
                return resolve != null ? resolve((string)d, type) : Resources.Load((string)d, type);
            }
            if (typeof(UnityEventBase).IsAssignableFrom(type))
            {
                UnityEventBase ev = existing as UnityEventBase ?? (UnityEventBase)Activator.CreateInstance(type, true);
                ev.ReadCalls(d, resolve);
                return ev;
            }
            if (type.IsArray)
            {
                Type elem = type.GetElementType();
                int n = d.IsArray ? d.Count : 0;
                Array arr = Array.CreateInstance(elem, n);
                for (int i = 0; i < n; i++)
                    arr.SetValue(Read(d[i], elem, null, resolve), i);
                return arr;
            }
            // Dictionaries are read from JSON objects, so {"3":1} read into a Dictionary<int,int>
            // gives key 3 with value 1, and they are written the same way; Unity's serializer does
            // not handle dictionaries at all.
            if (typeof(IDictionary).IsAssignableFrom(type))
            {
                IDictionary dict = existing as IDictionary ?? (IDictionary)Activator.CreateInstance(type, true);
                dict.Clear();
                Type[] kv = DictTypes(type);
                if (d.IsObject)
                {
                    foreach (string key in d.Keys)
                        dict[ReadKey(key, kv[0])] = Read(d[key], kv[1], null, resolve);
                }
                return dict;
            }
            if (type.IsGenericType && typeof(IList).IsAssignableFrom(type))
            {
                IList list = (IList)Activator.CreateInstance(type, true);
                Type elem = type.GetGenericArguments()[0];
                if (d.IsArray)
                {
                    for (int i = 0; i < d.Count; i++)
                        list.Add(Read(d[i], elem, null, resolve));
                }
                return list;
            }
            // A JSON array here goes to the first public constructor with exactly that many float
            // parameters, so [1,2,3] meets a three-float constructor, and with no match a default
            // instance comes back; Unity expects an object with named fields.
            if (d.IsArray)
                return FromArray(d, type);
            if (!d.IsObject || type.IsAbstract || type.IsInterface)
                return existing;
            object obj = existing ?? Activator.CreateInstance(type, true);
            FillObject(obj, d, resolve);
            return obj;
        }

        static object FromArray(JsonData d, Type type)
        {
            foreach (ConstructorInfo c in type.GetConstructors())
            {
                ParameterInfo[] ps = c.GetParameters();
                if (ps.Length != d.Count || !Array.TrueForAll(ps, p => p.ParameterType == typeof(float)))
                    continue;
                object[] args = new object[ps.Length];
                for (int i = 0; i < args.Length; i++)
                    args[i] = Convert.ToSingle(Prim(d[i]), Inv);
                return c.Invoke(args);
            }
            return Activator.CreateInstance(type);
        }

        static Type[] DictTypes(Type type)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
                    return t.GetGenericArguments();
            }
            return new[] { typeof(string), typeof(object) };
        }

        static object ReadKey(string key, Type type)
        {
            if (type == typeof(string))
                return key;
            if (type.IsEnum)
                return ReadEnum(new JsonData(key), type);
            return Convert.ChangeType(key, type, Inv);
        }

        static object ReadEnum(JsonData d, Type type)
        {
            if (d.IsString)
            {
                string s = (string)d;
                if (long.TryParse(s, NumberStyles.Integer, Inv, out long n))
                    return Enum.ToObject(type, n);
                return Enum.Parse(type, s, true);
            }
            return Enum.ToObject(type, Convert.ToInt64(Prim(d), Inv));
        }

        public static object Prim(JsonData d)
        {
            if (d == null)
                return null;
            if (d.IsString)
                return (string)d;
            if (d.IsInt)
                return (int)d;
            if (d.IsLong)
                return (long)d;
            if (d.IsDouble)
                return (double)d;
            if (d.IsBoolean)
                return (bool)d;
            return d.ToJson();
        }

        static void Indent(StringBuilder sb, int level)
        {
            if (level >= 0)
                sb.Append('\n').Append(' ', level * 4);
        }

        static void WriteObject(object obj, StringBuilder sb, int level)
        {
            sb.Append('{');
            bool first = true;
            foreach (FieldInfo f in SerializedFields(obj.GetType()))
            {
                if (!first)
                    sb.Append(',');
                first = false;
                Indent(sb, level < 0 ? -1 : level + 1);
                WriteString(f.Name, sb);
                sb.Append(level < 0 ? ":" : ": ");
                WriteValue(f.GetValue(obj), sb, level < 0 ? -1 : level + 1);
            }
            if (!first)
                Indent(sb, level);
            sb.Append('}');
        }

        static void WriteValue(object v, StringBuilder sb, int level)
        {
            switch (v)
            {
                case null:
                    sb.Append("null");
                    return;
                case string s:
                    WriteString(s, sb);
                    return;
                case bool b:
                    sb.Append(b ? "true" : "false");
                    return;
                case Enum e:
                    sb.Append(Convert.ToInt64(e, Inv).ToString(Inv));
                    return;
                case float fl:
                    sb.Append(fl.ToString("R", Inv));
                    return;
                case double db:
                    sb.Append(db.ToString("R", Inv));
                    return;
                case Object o:
                    if (o.assetPath != null)
                        WriteString(o.assetPath, sb);
                    else
                        sb.Append("null");
                    return;
                case IDictionary dict:
                    sb.Append('{');
                    int n = 0;
                    foreach (DictionaryEntry en in dict)
                    {
                        if (n++ > 0)
                            sb.Append(',');
                        Indent(sb, level < 0 ? -1 : level + 1);
                        WriteString(Convert.ToString(en.Key, Inv), sb);
                        sb.Append(level < 0 ? ":" : ": ");
                        WriteValue(en.Value, sb, level < 0 ? -1 : level + 1);
                    }
                    if (n > 0)
                        Indent(sb, level);
                    sb.Append('}');
                    return;
                case IEnumerable list:
                    sb.Append('[');
                    int i = 0;
                    foreach (object item in list)
                    {
                        if (i++ > 0)
                            sb.Append(',');
                        Indent(sb, level < 0 ? -1 : level + 1);
                        WriteValue(item, sb, level < 0 ? -1 : level + 1);
                    }
                    if (i > 0)
                        Indent(sb, level);
                    sb.Append(']');
                    return;
            }
            if (v.GetType().IsPrimitive || v is decimal)
                sb.Append(Convert.ToString(v, Inv));
            else
                WriteObject(v, sb, level);
        }

        static void WriteString(string s, StringBuilder sb)
        {
            sb.Append('"');
            foreach (char c in s)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    default:
                        if (c < ' ')
                            sb.Append("\\u").Append(((int)c).ToString("x4"));
                        else
                            sb.Append(c);
                        break;
                }
            }
            sb.Append('"');
        }
    }
}
