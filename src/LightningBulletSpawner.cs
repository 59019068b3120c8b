/*
 * Gives each concurrent laser its own target, a material chosen by its index, and a share of the
 * damage split across the targets.
 */
using UnityEngine;

public class LightningBulletSpawner : BulletSpawner
{
    public Material[] materials;
    public override Bullet BulletAtIndex(int indexLevel, int indexConcurrent, bool present = false)
    {
        // Index 0 always gets a bullet even with no targets; any other index needs a matching
        // target, so three targets allow indices 0 to 2.
        if (indexLevel != 0 && indexLevel >= targets.Count)
        {
            return null;
        }
        var bullet = base.BulletAtIndex(indexLevel, indexConcurrent, present);
        var level = Mathf.Min(bulletLevel, targets.Count);
        level = Mathf.Max(level, 1);
        // Damage is 10 × 4 / 2 = 20 per beam for damage 10, level 4 and two targets; with no
        // targets the divisor is raised to 1, giving 40.
        bullet.bulletDamage = (bulletDamage * bulletLevel) / level;

        if (bullet is LaserBullet)
        {
            var laser = bullet as LaserBullet;
            // Materials cycle by index: with three materials, index 4 uses `materials[1]`.
            laser.lineRenderer.material = materials[indexLevel % materials.Length];
            if (targets.Count > 0)
            {
                // With no targets, the `LookAtTarget` target is left unchanged.
                laser.gameObject.GetComponent<LookAtTarget>().target = targets[indexLevel].transform;
            }
            return laser;
        }
        return bullet;
    }
}
