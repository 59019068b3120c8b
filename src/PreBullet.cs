/*
 * A bullet that flies for a random time, then opens a pooled `BulletSpawner` at its own position
 * and rotation. The spawner gets this bullet's damage and host, fires it, and the bullet returns
 * to the pool.
 */
using System.Collections;
using UnityEngine;
public class PreBullet : Bullet
{
    public BulletSpawner bulletSpawnerPrefab;
    public float flyTimeMax = 0.7f;
    public float flyTimeMin = 0.3f;
    protected override void OnEnable()
    {
        base.OnEnable();
        StartCoroutine(WaitForBlast());
    }
    private IEnumerator WaitForBlast()
    {
        // Waits a random time between the two bounds, 0.3 to 0.7 s with the defaults.
        yield return new WaitForSeconds(Random.Range(flyTimeMax, flyTimeMin));
        DisplayAttackEffect();
        Blast();
    }
    private void Blast()
    {
        var bulletSpawner = bulletSpawnerPrefab.GetPooledInstance<BulletSpawner>();
        bulletSpawner.transform.position = transform.position;
        bulletSpawner.transform.rotation = transform.rotation;
        bulletSpawner.bulletDamage = bulletDamage;
        // The spawner is given this bullet's host as its airplane.
        bulletSpawner.airplane = host;
        bulletSpawner.Fire();
        ReturnToPool();
    }
}
