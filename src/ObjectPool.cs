/*
 * Keeps one pool per prefab in a static map. Each pool is a new GameObject that parents its
 * copies, and each copy holds its pool in PooledObject.pool. InitPool fills a pool with inactive
 * idle copies, GetObject hands out the last returned copy or makes a new one, and AddObject
 * switches a copy off and puts it back.
 */
using System.Collections.Generic;
using UnityEngine;

// Pool of reusable copies of one prefab; returned copies are switched off and handed out again.
public class ObjectPool : MonoBehaviour
{
    private static readonly Dictionary<PooledObject, ObjectPool> pools = new Dictionary<PooledObject, ObjectPool>();

    private PooledObject prefab;
    private readonly List<PooledObject> availableObjects = new List<PooledObject>();

    public static ObjectPool InitPool(PooledObject prefab, int count)
    {
        ObjectPool pool = GetPool(prefab);
        // Counts from the current idle number, so InitPool(p, 5) on a pool with 3 idle copies adds
        // 2; a smaller count adds none.
        for (int i = pool.availableObjects.Count; i < count; i++)
        {
            PooledObject obj = pool.CreateObject();
            obj.gameObject.SetActive(false);
            pool.availableObjects.Add(obj);
        }
        return pool;
    }

    public static ObjectPool GetPool(PooledObject prefab)
    {
        ObjectPool pool;
        // A destroyed pool compares equal to null, so a new one is made and replaces it in the
        // map.
        if (pools.TryGetValue(prefab, out pool) && pool != null)
            return pool;
        var go = new GameObject(prefab.name + " Pool");
        pool = go.AddComponent<ObjectPool>();
        pool.prefab = prefab;
        pools[prefab] = pool;
        return pool;
    }

    private PooledObject CreateObject()
    {
        PooledObject obj = Instantiate(prefab, transform, false);
        obj.name = prefab.name;
        obj.pool = this;
        return obj;
    }

    private PooledObject Take()
    {
        // Copies destroyed while idle are dropped until a live one is found.
        while (availableObjects.Count > 0)
        {
            int last = availableObjects.Count - 1;
            PooledObject obj = availableObjects[last];
            availableObjects.RemoveAt(last);
            if (obj != null)
                return obj;
        }
        return null;
    }

    public PooledObject GetObject()
    {
        PooledObject obj = Take();
        // A new copy keeps the active state it was instantiated with.
        if (obj == null)
            return CreateObject();
        obj.gameObject.SetActive(true);
        return obj;
    }

    public PooledObject GetObject(Vector3 position, Transform parent)
    {
        return GetObject(position, prefab.transform.rotation, parent, true);
    }

    public PooledObject GetObject(Vector3 position, Quaternion rotation, Transform parent, bool enable)
    {
        PooledObject obj = Take();
        if (obj == null)
        {
            obj = CreateObject();
            // Reused copies are already inactive from AddObject or InitPool, so only a new copy
            // needs switching off here.
            if (!enable)
                obj.gameObject.SetActive(false);
        }
        // World position is kept on reparenting; a null parent keeps the copy under the pool.
        obj.transform.SetParent(parent != null ? parent : transform, true);
        obj.transform.position = position;
        obj.transform.rotation = rotation;
        if (enable)
            obj.gameObject.SetActive(true);
        return obj;
    }

    public void AddObject(PooledObject obj)
    {
        obj.gameObject.SetActive(false);
        if (obj.transform.parent != transform)
            obj.transform.SetParent(transform, false);
        // The Contains check stops a copy returned twice from being handed out twice.
        if (!availableObjects.Contains(obj))
            availableObjects.Add(obj);
    }
}
