// Stand-in for the Unity engine: ScriptableObject (CreateInstance, Awake/OnEnable on creation or load).
using System;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            Enable(so);
            return so;
        }

        public static ScriptableObject CreateInstance(string className)
        {
            Type t = TypeFinder.Find(className);
            return t == null ? null : CreateInstance(t);
        }

        internal static void Enable(ScriptableObject so)
        {
            Messages.Send(so, "Awake", null);
            Messages.Send(so, "OnEnable", null);
        }
    }
}
