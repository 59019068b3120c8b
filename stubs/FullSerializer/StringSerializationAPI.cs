// Stand-in for the project's FullSerializer helper: fills an existing object from JSON through the engine's JsonUtility code.
using System;
using UnityEngine;

public static class StringSerializationAPI
{
    public static object DeserializeOverride(Type type, string json, object target)
    {
        if (target == null)
        {
            return JsonUtility.FromJson(json, type);
        }
        JsonUtility.FromJsonOverwrite(json, target);
        return target;
    }
}
