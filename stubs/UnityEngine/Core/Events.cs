// Stand-in for the Unity engine: UnityEngine.Events (UnityEvent with persistent listeners from asset data, UnityAction).
using System;
using System.Collections.Generic;
using System.Reflection;
using LitJson;
using UnityEngine.StandIn;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    internal sealed class PersistentCall
    {
        public Object target;
        public string targetClass;
        public string method;
        public JsonData arg;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        internal List<PersistentCall> calls = new List<PersistentCall>();
        readonly List<Delegate> listeners = new List<Delegate>();

        public int GetPersistentEventCount() => calls.Count;

        public void RemoveAllListeners() => listeners.Clear();

        protected void Add(Delegate d)
        {
            if (d != null)
                listeners.Add(d);
        }

        protected void Remove(Delegate d)
        {
            int i = listeners.LastIndexOf(d);
            if (i >= 0)
                listeners.RemoveAt(i);
        }

        internal UnityEventBase CloneWith(Func<Object, Object> map)
        {
            UnityEventBase copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (PersistentCall c in calls)
                copy.calls.Add(new PersistentCall { target = map(c.target), targetClass = c.targetClass, method = c.method, arg = c.arg });
            return copy;
        }

        internal void ReadCalls(JsonData d, Func<string, Type, Object> resolve)
        {
            calls.Clear();
            if (d == null || !d.IsObject || !d.Keys.Contains("calls") || !d["calls"].IsArray)
                return;
            for (int i = 0; i < d["calls"].Count; i++)
            {
                JsonData c = d["calls"][i];
                string target = c.Keys.Contains("target") && c["target"] != null ? (string)c["target"] : "";
                PersistentCall call = new PersistentCall
                {
                    method = c.Keys.Contains("method") ? (string)c["method"] : "",
                    arg = c.Keys.Contains("arg") ? c["arg"] : null
                };
                if (target.StartsWith("@"))
                    call.targetClass = target.Substring(1);
                else if (target.Length > 0)
                    call.target = resolve != null ? resolve(target, typeof(Object)) : Resources.Load(target);
                calls.Add(call);
            }
        }

        protected void InvokeAll(object[] args)
        {
            foreach (PersistentCall c in calls.ToArray())
                InvokePersistent(c, args);
            foreach (Delegate d in listeners.ToArray())
            {
                if (d is UnityAction a)
                    a();
                else
                    Unwrap(() => d.DynamicInvoke(args));
            }
        }

        static void InvokePersistent(PersistentCall c, object[] args)
        {
            Object target = c.target;
            int dot = c.targetClass?.LastIndexOf('.') ?? -1;
            if (c.targetClass != null)
                target = Engine.FindLive(c.targetClass);
            // "@Class.field": the object that field of the live object of the class holds (a scene object of another asset).
            if (!target && dot > 0 && Engine.FindLive(c.targetClass.Substring(0, dot)) is Object owner)
                target = owner.GetType().GetField(c.targetClass.Substring(dot + 1))?.GetValue(owner) as Object;
            if (!target)
                return;
            List<object> candidates = new List<object> { target };
            if (target is GameObject go)
                candidates.AddRange(go.components);
            foreach (object t in candidates)
            {
                foreach (MethodInfo m in t.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
                {
                    if (m.Name != c.method)
                        continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0)
                    {
                        Unwrap(() => m.Invoke(t, null));
                        return;
                    }
                    if (c.arg == null && ps.Length > 1 && ps.Length == args.Length)
                    {
                        Unwrap(() => m.Invoke(t, args));
                        return;
                    }
                    if (ps.Length != 1)
                        continue;
                    object a = c.arg != null ? JsonFields.Read(c.arg, ps[0].ParameterType, null, null)
                        : args.Length == 1 && (args[0] == null || ps[0].ParameterType.IsInstanceOfType(args[0])) ? args[0] : null;
                    if (a == null && ps[0].ParameterType.IsValueType)
                        continue;
                    Unwrap(() => m.Invoke(t, new[] { a }));
                    return;
                }
            }
            Debug.LogError("UnityEvent: no method " + c.method + " on " + target.name);
        }

        static void Unwrap(Action a)
        {
            try
            {
                a();
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);

        public void RemoveListener(UnityAction call) => Remove(call);

        public void Invoke() => InvokeAll(Array.Empty<object>());
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);

        public void RemoveListener(UnityAction<T0> call) => Remove(call);

        public void Invoke(T0 arg0) => InvokeAll(new object[] { arg0 });
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) => Add(call);

        public void RemoveListener(UnityAction<T0, T1> call) => Remove(call);

        public void Invoke(T0 arg0, T1 arg1) => InvokeAll(new object[] { arg0, arg1 });
    }
}
