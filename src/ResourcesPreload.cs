/*
 * Preloads everything under the configured Resources folders in Awake and caches a component from
 * each asset under a "folder/name" key. Load returns the cached component, or loads and caches it
 * on first request.
 */
using System.Collections.Generic;
using System;
using System.Reflection;
using UnityEngine;

[Serializable]
public struct ResourceConfig
{
    public string path;
    public string type;

    private Type _type;
    public Type GetResourceType()
    {
        // The name is looked up in the executing assembly, so it must be a full type name from
        // that assembly; an unknown name gives null.
        if (_type == null)
            _type = Assembly.GetExecutingAssembly().GetType(type);
        return _type;
    }
}

public class ResourcesPreload : MonoBehaviour
{
    public ResourceConfig[] configs;
    private Dictionary<string, UnityEngine.Object> resources = new Dictionary<string, UnityEngine.Object>();

    void Awake()
    {
        foreach (ResourceConfig c in configs)
        {
            UnityEngine.Object[] all = Resources.LoadAll(c.path);
            foreach (UnityEngine.Object go in all)
            {
                GameObject o = go as GameObject;
                // Example: path "Enemies" and an asset named "Bat" give the key "Enemies/Bat",
                // which is the same string a later Load call passes.
                resources[c.path + "/" + go.name] = o.GetComponent(c.GetResourceType());
            }
        }
        
        GC.Collect();
    }

    public T Load<T>(string path) where T : UnityEngine.Object
    {
        // A path that was not preloaded is loaded once here; later calls for that path hit the
        // dictionary.
        if (!resources.ContainsKey(path))
        {
            GameObject o = Resources.Load(path) as GameObject;
            resources[path] = o.GetComponent<T>();
        }
        return resources[path] as T;
    }
}
