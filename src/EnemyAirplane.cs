/*
 * A regular enemy that starts and stops all its spawners together. Touching a collider on layer 9
 * deals twice its bullet damage to that airplane and then hits itself for its full max health.
 * Touching the out-limit layer does the same to itself alone.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EnemyAirplane : Airplane
{
    public BulletSpawner[] bulletSpawners;

    public virtual void OnTriggerEnter2D(Collider2D collider)
    {
        // Hit player 2x
        if (collider.gameObject.layer == 9)
        {
            Airplane playerAirplane = collider.gameObject.GetComponent<Airplane>();

            if (playerAirplane)
            {
                playerAirplane.Hit(this.bulletDamage * 2);
            }

            // Hit self
            Hit(this.maxHealthPoint);
        }

        // Hit OutLimit
        if (collider.gameObject.layer == 20) // OutLimit layer
        {
            Hit(this.maxHealthPoint);
        }

    }

    public override void Fire(bool aPresent = false)
    {
        // Tagging on fire makes this plane a target for player spawners that search for the Enemy
        // tag.
        this.tag = "Enemy";

        // Fire all spawners.
        foreach (var item in bulletSpawners)
        {
            item.bulletDamage = bulletDamage;
            item.Fire();
        }
    }

    public override void CeaseFire()
    {
        foreach (var item in bulletSpawners)
        {
            item.CeaseFire();
        }
    }
}
