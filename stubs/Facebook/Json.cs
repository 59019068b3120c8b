// Stand-in for the Facebook SDK's MiniJSON (Facebook.MiniJSON.Json), done over LitJson.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using LitJson;

namespace Facebook.MiniJSON
{
    public static class Json
    {
        // Objects become Dictionary<string, object>, arrays List<object>, whole numbers long, others double.
        public static object Deserialize(string json)
        {
            if (string.IsNullOrEmpty(json))
                return null;
            try
            {
                return Convert(JsonMapper.ToObject(json));
            }
            catch (JsonException)
            {
                return null;
            }
        }

        static object Convert(JsonData data)
        {
            if (data == null)
                return null;
            switch (data.GetJsonType())
            {
                case JsonType.Object:
                    var dic = new Dictionary<string, object>();
                    foreach (var key in data.Keys)
                        dic[key] = Convert(data[key]);
                    return dic;
                case JsonType.Array:
                    var list = new List<object>();
                    for (int i = 0; i < data.Count; i++)
                        list.Add(Convert(data[i]));
                    return list;
                case JsonType.String: return (string)data;
                case JsonType.Int: return (long)(int)data;
                case JsonType.Long: return (long)data;
                case JsonType.Double: return (double)data;
                case JsonType.Boolean: return (bool)data;
                default: return null;
            }
        }

        public static string Serialize(object obj)
        {
            var writer = new JsonWriter();
            Write(writer, obj);
            return writer.ToString();
        }

        static void Write(JsonWriter w, object obj)
        {
            switch (obj)
            {
                case null: w.Write(null); break;
                case string s: w.Write(s); break;
                case bool b: w.Write(b); break;
                case IDictionary dic:
                    w.WriteObjectStart();
                    foreach (DictionaryEntry e in dic)
                    {
                        w.WritePropertyName(e.Key.ToString());
                        Write(w, e.Value);
                    }
                    w.WriteObjectEnd();
                    break;
                case IEnumerable list:
                    w.WriteArrayStart();
                    foreach (var item in list)
                        Write(w, item);
                    w.WriteArrayEnd();
                    break;
                // A float is widened to double first, so 0.1f is written with the digits of its
                // double value (0.10000000149011612), while MiniJSON writes a float with its own
                // round-trip text (0.1).
                case float f: w.Write((double)f); break;
                case double d: w.Write(d); break;
                case decimal m: w.Write(m); break;
                case char c: w.Write(c.ToString()); break;
                case int or long or short or byte or sbyte or ushort or uint: w.Write(System.Convert.ToInt64(obj, CultureInfo.InvariantCulture)); break;
                case ulong u: w.Write(u); break;
                default: w.Write(obj.ToString()); break;
            }
        }
    }
}
