using UnityEngine;

public class PooledObject : MonoBehaviour {

	/// <summary>
	/// NonSerialized, so Instantiate does not copy the prefab's pool link onto the instances it
	/// makes.
	/// </summary>
	[System.NonSerialized]
	private ObjectPool poolInstanceForPrefab;

	/// <summary>
	/// Set on instances that belong to a pool; ReturnToPool uses it.
	/// </summary>
	[HideInInspector]
	public ObjectPool pool { get; set; }

	public void InitPool<T>(int count) where T : PooledObject {
		this.poolInstanceForPrefab = ObjectPool.InitPool(this, count);
	}

	/// <summary>
	/// Method for retrieving a reusable `PooledObject` instance (!) from the pool.
	/// Get a reusable `PooledObject` instance, can be used e.g. for particle effects
	/// </summary>
	public T GetPooledInstance<T>() where T : PooledObject {
		// A prefab not set up by InitPool looks up its pool on first use. The cast to T fails if
		// the pool returns another type.
		if(!this.poolInstanceForPrefab)
			this.poolInstanceForPrefab = ObjectPool.GetPool(this);

		return (T)this.poolInstanceForPrefab.GetObject();
	}

	/// <summary>
	/// Method for retrieving a reusable `PooledObject` instance (!) from the pool.
	/// Get a reusable `PooledObject` instance, can be used e.g. for particle effects
	/// </summary>
	public T GetPooledInstance<T>(Vector3 position, Transform parent = null) where T : PooledObject {
		if(!this.poolInstanceForPrefab)
			this.poolInstanceForPrefab = ObjectPool.GetPool(this);
        
		return (T)this.poolInstanceForPrefab.GetObject(position, parent);
	}

    public T GetPooledInstance<T>(Vector3 position, Quaternion rotation, Transform parent = null, bool enable = true) where T : PooledObject
    {
        if (!this.poolInstanceForPrefab)
            this.poolInstanceForPrefab = ObjectPool.GetPool(this);

        return (T)this.poolInstanceForPrefab.GetObject(position, rotation, parent, enable);
    }

    /// <summary>
    /// An instance without a pool is destroyed instead of being reused.
    /// </summary>
    public virtual void ReturnToPool() {
		if(this.pool)
			this.pool.AddObject(this);
		else
			Destroy(gameObject);
	}
}
