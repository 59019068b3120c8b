// Stand-in for the Unity engine: finds the game's and the stand-ins' classes by name (asset data, host commands).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.StandIn
{
    public static class TypeFinder
    {
        static readonly Dictionary<string, Type> cache = new Dictionary<string, Type>();

        public static Type Find(string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;
            if (cache.TryGetValue(name, out Type found))
                return found;
            List<Assembly> assemblies = new List<Assembly>();
            try
            {
                assemblies.Add(Assembly.Load("Game"));
            }
            catch (Exception)
            {
            }
            assemblies.Add(typeof(Object).Assembly);
            assemblies.AddRange(AppDomain.CurrentDomain.GetAssemblies());
            foreach (Assembly a in assemblies)
            {
                Type t = a.GetType(name, false);
                if (t != null)
                    return cache[name] = t;
            }
            foreach (Assembly a in assemblies)
            {
                Type[] types;
                try
                {
                    types = a.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = Array.FindAll(e.Types, x => x != null);
                }
                foreach (Type t in types)
                {
                    if (t.Name == name && !t.IsNested)
                        return cache[name] = t;
                }
            }
            return cache[name] = null;
        }
    }
}
