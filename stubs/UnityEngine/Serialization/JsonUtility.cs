// Stand-in for the Unity engine: JsonUtility (FromJson, FromJsonOverwrite, ToJson) over JsonFields.
using System;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        public static object FromJson(string json, Type type) => JsonFields.FromJson(json, type);

        public static void FromJsonOverwrite(string json, object objectToOverwrite) => JsonFields.Fill(objectToOverwrite, json);

        public static string ToJson(object obj) => JsonFields.ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint) => JsonFields.ToJson(obj, prettyPrint);
    }
}
