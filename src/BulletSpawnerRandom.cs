/*
 * Adds randomness on top of the base spawner. Each bullet is turned by up to rotationZDelta
 * degrees either way and shifted by up to positionDelta on each axis. Its speed becomes a random
 * value between the two speed fields, replacing the bulletSpeed the base set.
 */
using UnityEngine;

public class BulletSpawnerRandom : BulletSpawner
{
    public float bulletMinSpeed;
    public float bulletMaxSpeed = 6f;
    public float rotationZDelta = 5f;
    public Vector2 positionDelta = Vector2.zero;

    public override Bullet BulletAtIndex(int indexLevel, int indexConcurrent, bool present = false)
    {
        Bullet bullet = base.BulletAtIndex(indexLevel, indexConcurrent, present);

        bullet.transform.rotation *= Quaternion.Euler(0, 0, Random.Range(-rotationZDelta, rotationZDelta));
        bullet.transform.position += new Vector3(Random.Range(-positionDelta.x, positionDelta.x), Random.Range(-positionDelta.y, positionDelta.y), 0);
        BaseMove move = bullet.GetComponent<BaseMove>();
        if (move != null)
        {
            move.speed = Random.Range(bulletMaxSpeed, bulletMinSpeed);
        }
        return bullet;
    }
}
