/*
 * Each time the timed skill fires, this picks the closest Enemy-tagged object that has an
 * `Airplane`. It spawns a pooled missile with the spawner's position, rotation and damage, and
 * hands it that airplane as its homing target when one was found.
 */
using UnityEngine;
public class MissleSpawner : TimedSkill
{
    public Bullet misslePrefab;
    [HideInInspector]
    public float bulletDamage;

    protected override void GenerateItem()
    {
        GameObject targetGO = null;
        GameObject[] gos = GameObject.FindGameObjectsWithTag("Enemy");
        // The limit is compared against squared distances, so only enemies within about 31.6 units
        // (the root of 1000) can be chosen.
        float distance = 1000;
        if (gos.Length > 0)
        {
            foreach (GameObject go in gos)
            {
                // Enemy-tagged objects without an `Airplane` are skipped, since `FindTarget` needs
                // one.
                if (go.GetComponent<Airplane>() == null)
                {
                    continue;
                }
                float curDistance;
                Vector3 diff = go.transform.position - transform.position;
                curDistance = diff.sqrMagnitude;

                if (curDistance < distance)
                {
                    targetGO = go;
                    distance = curDistance;
                }
            }
        }

        Bullet newBullet = misslePrefab.GetPooledInstance<Bullet>(transform.position);
        newBullet.transform.rotation = transform.rotation;
        newBullet.bulletDamage = bulletDamage;
        newBullet.canHit = false;
        // When no enemy qualifies, the missile's `FindTarget` is left untouched.
        if (targetGO)
        {
            FindTarget findTarget = newBullet.gameObject.GetComponent<FindTarget>();
            findTarget.target = targetGO.GetComponent<Airplane>();
            findTarget.targetTag = "Enemy";
        }
    }
}
