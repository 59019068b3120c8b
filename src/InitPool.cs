/*
 * At startup, creates an object pool for every prefab assigned in the six inspector arrays. Empty
 * slots are skipped. Each category gets a fixed instance count: 35 per bullet, 20 per enemy,
 * effect and power-up, 1 per boss and 10 per utility.
 */
using DG.Tweening;
using UnityEngine;

public class InitPool : MonoBehaviour 
{
	public PooledObject[] bullets;
	public PooledObject[] enemies;
	public PooledObject[] bosses;
	public PooledObject[] effects;
	public PooledObject[] powerUps;
	public PooledObject[] utils;

	/// <summary>
	/// Pools are built in Awake, so the Start methods in the same scene already find them filled.
	/// </summary>
	void Awake()
	{
		foreach (PooledObject b in bullets) {
			// A null entry is an unassigned inspector slot, and it is passed over.
			if (b == null)
				continue;
			b.InitPool<PooledObject>(35);
		}

		foreach (PooledObject b in enemies) {
			if (b == null)
				continue;
			b.InitPool<PooledObject>(20);
		}

        foreach (PooledObject b in bosses)
        {
            if (b == null)
                continue;
            b.InitPool<PooledObject>(1);
        }

        foreach (PooledObject b in effects) {
			if (b == null)
				continue;
			b.InitPool<PooledObject>(20);
		}

		foreach (PooledObject b in powerUps) {
			if (b == null)
				continue;
			b.InitPool<PooledObject>(20);
		}

		foreach (PooledObject b in utils) {
			if (b == null)
				continue;
			b.InitPool<PooledObject>(10);
		}

	}
}
