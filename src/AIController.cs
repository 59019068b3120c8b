/*
 * Steers an AI-driven plane each physics step by choosing one steering vector and handing it to
 * SteeringBasics.steer. Collision avoidance over the NearSensor's targets is tried first, then
 * wall avoidance, then arriving at a target; a later source is used only when the earlier result
 * is almost zero. The arrive target is a firing spot below the nearest visible enemy, else the
 * nearest visible item, else a random point, and the chosen enemy and item are cached between
 * steps. Last, the vector is turned back toward the inside of the camera view when the plane sits
 * on or past an edge.
 */
using UnityEngine;

public class AIController : MonoBehaviour
{
    public Player player;
    public bool pause;

    /// <summary>
    /// Random fallback point, replaced by RandomTarget whenever the final steering comes out almost
    /// zero.
    /// </summary>
    private Vector3 rndTarget = Vector3.zero;
    private SteeringBasics steeringBasics;
    private CollisionAvoidance colAvoid;
    private WallAvoidance wallAvoid;
    private NearSensor colAvoidSensor;
    /// <summary>
    /// World-space screen corners set in Awake, each moved 0.5 inward on every axis.
    /// </summary>
    private Vector3 bottomLeft;
    private Vector3 topRight;

    /// <summary>
    /// Last chosen enemy and item, reused while still active and visible so the scan by tag can be
    /// skipped.
    /// </summary>
    private Transform cachedTarget;
    private Transform cachedItem;

    public float maxSensorRadius = 7.0f;
    public float minSensorRadius = 3.0f;
    public int totalLevelSensor = 9;

    private void Awake()
    {
        steeringBasics = GetComponent<SteeringBasics>();
        colAvoid = GetComponent<CollisionAvoidance>();
        wallAvoid = GetComponent<WallAvoidance>();
        colAvoidSensor = GetComponentInChildren<NearSensor>();

        if (Extension.IsNull(player))
        {
            player = GetComponentInChildren<Player>();
        }

        // The viewport corners are taken at the camera's distance along z, which for a camera
        // looking along z is the world plane z = 0; the 0.5 inset keeps the plane off the exact
        // edge.
        float zDistance = Mathf.Abs(Camera.main.transform.position.z);
        bottomLeft = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, zDistance)) + 0.5f * Vector3.one;
        topRight = Camera.main.ViewportToWorldPoint(new Vector3(1, 1, zDistance)) - 0.5f * Vector3.one;

        rndTarget = RandomTarget();
    }

    /// <summary>
    /// Clamps level to 0..totalLevelSensor and maps it linearly onto
    /// minSensorRadius..maxSensorRadius; with the defaults, level 3 gives 3 / 9 * 4 + 3 ≈ 4.33 and
    /// level 9 gives 7.
    /// </summary>
    public void UpdateSensor(int level)
    {
        level = Mathf.Clamp(level, 0, totalLevelSensor);
        float radius = (float)level / totalLevelSensor * (maxSensorRadius - minSensorRadius) + minSensorRadius;
        colAvoidSensor.GetComponent<CircleCollider2D>().radius = radius;
    }
    void FixedUpdate()
    {
        // When paused, steering is switched off and nothing is computed; the first unpaused step
        // switches it back on.
        if (pause)
        {
            steeringBasics.enabled = false;
            return;
        }
        steeringBasics.enabled = true;

        // 2.5e-05 is the square of a 0.005 length; anything shorter counts as no steering and lets
        // the next source in line decide.
        Vector3 seek = Vector3.zero;
        if (seek.sqrMagnitude < 2.5e-05f)
        {
            seek = colAvoid.getSteering(colAvoidSensor.targets);
        }

        if (seek.sqrMagnitude < 2.5e-05f)
        {
            seek = wallAvoid.getSteering();
        }

        if (seek.sqrMagnitude < 2.5e-05f)
        {

            // Both finders return the plane's own position to mean nothing suitable was found,
            // which the offset tests below detect.
            Vector3 target = NeareastEnemy();

            Vector3 enemyOffset = transform.position - target;
            if (enemyOffset.sqrMagnitude < 2.5e-05f)
            {
                target = NeareastItem();

                Vector3 itemOffset = transform.position - target;

                if (itemOffset.sqrMagnitude < 2.5e-05f)
                {
                    target = rndTarget;
                }
            }

            seek = steeringBasics.arrive(target);
        }

        // A near-zero result draws a new random point for later steps.
        if (seek.sqrMagnitude < 2.5e-05f)
        {
            rndTarget = RandomTarget();
        }

        //stay in the screen
        // Each edge check only flips the sign of one steering axis toward the inside of the
        // screen, leaving its size unchanged.
        if (transform.position.x <= bottomLeft.x)
        {
            seek = new Vector3(Mathf.Abs(seek.x), seek.y, seek.z);
        }
        if (transform.position.x >= topRight.x)
        {
            seek = new Vector3(-Mathf.Abs(seek.x), seek.y, seek.z);
        }
        if (transform.position.y <= bottomLeft.y)
        {
            seek = new Vector3(seek.x, Mathf.Abs(seek.y), seek.z);
        }

        if (transform.position.y >= topRight.y)
        {
            seek = new Vector3(seek.x, -Mathf.Abs(seek.y), seek.z);
        }
        steeringBasics.steer(seek);
    }

    /// <summary>
    /// Returns a firing spot for the enemy whose x is closest to the plane's, skipping enemies
    /// below y = -2 or out of view. The cached enemy is kept while it stays active, at or above -2
    /// and visible. If none qualifies, or another enemy stands within 1 unit of the chosen one, the
    /// cache is cleared and the plane's own position is returned.
    /// </summary>
    Vector3 NeareastEnemy()
    {
        if (!Extension.IsNull(cachedTarget) && cachedTarget.gameObject.activeSelf)
        {
            var pos = cachedTarget.transform.position;
            if (pos.y >= -2 && Extension.isVisible(cachedTarget.transform.position))//do not risk
            {
                return FirePos(cachedTarget.position);
            }
        }
        cachedTarget = null;

        GameObject[] enemys = GameObject.FindGameObjectsWithTag("Enemy");

        Vector3 nearestEnemyPos = Vector3.zero;
        float dist = 1e+07f;
        foreach (GameObject enemy in enemys)
        {
            var pos = enemy.transform.position;
            if (pos.y < -2)
            {
                continue;
            }

            if (!Extension.isVisible(enemy.transform.position))
            {
                continue;
            }

            float currentDist = Mathf.Abs(pos.x - transform.position.x);
            if (currentDist < dist)
            {
                dist = currentDist;
                nearestEnemyPos = enemy.transform.position;
                cachedTarget = enemy.transform;
            }
        }

        if (Extension.IsNull(cachedTarget))
        {
            return transform.position;
        }

        // This closeness test runs over every tagged enemy, including those skipped above for
        // height or visibility.
        foreach (GameObject enemy in enemys)
        {
            if (enemy.transform == cachedTarget)
            {
                continue;
            }
            if ((enemy.transform.position - nearestEnemyPos).sqrMagnitude < 1)
            {
                cachedTarget = null;
                return transform.position;
            }
        }

        return FirePos(nearestEnemyPos);
    }

    /// <summary>
    /// Sets y = (target.y - 4.5) * 0.75 with a floor of -4.5, clamps x to -2.5..2.5 and sets z to
    /// 0. A target at (4, 3.5) gives (2.5, -0.75); one at y = -2 gives -4.875, raised to -4.5.
    /// </summary>
    Vector3 FirePos(Vector3 target)
    {
        float targetY = Mathf.Max((-4.5f + target.y) * 3 / 4, -4.5f);

        float targetX = Mathf.Min(target.x, 2.5f);
        targetX = Mathf.Max(targetX, -2.5f);
        return new Vector3(targetX, targetY);
    }

    /// <summary>
    /// Same scan as NeareastEnemy over objects tagged Item, without the height filter, returning
    /// the item's own position; an item within 1 unit of another clears the cache and yields the
    /// plane's position.
    /// </summary>
    Vector3 NeareastItem()
    {
        if (!Extension.IsNull(cachedItem) && cachedItem.gameObject.activeSelf && Extension.isVisible(cachedItem.transform.position))
        {
            return cachedItem.position;
        }

        GameObject[] items = GameObject.FindGameObjectsWithTag("Item");

        Vector3 nearestItemPos = transform.position;
        float dist = 1e+07f;
        foreach (GameObject item in items)
        {
            if (!Extension.isVisible(item.transform.position))
            {
                continue;
            }

            float currentDist = Mathf.Abs(item.transform.position.x - transform.position.x);
            if (currentDist < dist)
            {
                dist = currentDist;
                nearestItemPos = item.transform.position;
                cachedItem = item.transform;
            }
        }

        if (Extension.IsNull(cachedItem))
        {
            return transform.position;
        }

        foreach (GameObject item in items)
        {
            if (item.transform == cachedItem)
            {
                continue;
            }
            if ((item.transform.position - nearestItemPos).sqrMagnitude < 1)
            {
                cachedItem = null;
                return transform.position;
            }
        }

        return nearestItemPos;
    }

    /// <summary>
    /// Random.Range with int arguments excludes its upper bound, so x is a whole number in -2..1
    /// and y in -3..0.
    /// </summary>
    Vector3 RandomTarget()
    {
        return new Vector3(Random.Range(-2, 2), Random.Range(-3, 1), 0);
    }
}
