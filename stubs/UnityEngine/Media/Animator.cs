// Stand-in for the Unity engine: Animator (keeps the parameters set on it and the state last Played; no animation runs).
using System.Collections.Generic;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
    }

    public struct AnimatorStateInfo
    {
        internal string stateName;

        /// <summary>
        /// It is never set, so it stays 0 rather than advancing as in Unity.
        /// </summary>
        public float normalizedTime { get; internal set; }
        /// <summary>
        /// This is fixed at 1, unlike Unity, which gives the length of the state's clip.
        /// </summary>
        public float length { get { return 1f; } }

        public bool IsName(string name)
        {
            return stateName != null && (stateName == name || stateName.EndsWith("." + name));
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        readonly Dictionary<int, string> states = new Dictionary<int, string>();

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;
        public bool logWarnings { get; set; } = true;
        public bool isInitialized { get { return true; } }

        public void SetTrigger(string name) { parameters[name] = true; }
        public void ResetTrigger(string name) { parameters.Remove(name); }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public bool GetBool(string name) { return Get(name, false); }
        public float GetFloat(string name) { return Get(name, 0f); }
        public int GetInteger(string name) { return Get(name, 0); }

        T Get<T>(string name, T fallback)
        {
            return parameters.TryGetValue(name, out object v) && v is T t ? t : fallback;
        }

        public void Play(string stateName, int layer = -1)
        {
            states[layer < 0 ? 0 : layer] = stateName;
        }

        public void Rebind()
        {
            parameters.Clear();
            states.Clear();
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            states.TryGetValue(layerIndex, out string s);
            return new AnimatorStateInfo { stateName = s };
        }
    }
}
