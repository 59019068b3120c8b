/*
 * A pooled projectile that returns itself when it leaves the camera's view or when its own hp runs
 * out from being shot. It also returns when it touches a collider, unless destroyOnHit is off. On
 * contact it credits its host airplane with score, then passes the damage to any IHitable it
 * touched and plays a sound and a pooled effect.
 */
using UnityEngine;

public class Bullet : PooledObject, IHitable
{
    public bool canHit;
    public bool stickToGun;
    public AudioClip diedSound;
    public PooledObject diedEffect;
    public Airplane host;

    public float hp = 5f;
    public float bulletDamage = 2f;
    public bool destroyOnHit = true;

    protected Vector3 bottomLeft;
    protected Vector3 topRight;
    protected Transform cachedTransform;

    protected virtual void Awake()
    {
        cachedTransform = gameObject.transform;
        // The screen corners are taken at a depth equal to the camera's distance from z = 0 and
        // computed once, so later camera moves are not reflected.
        float distance = Mathf.Abs(Camera.main.transform.position.z);
        bottomLeft = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, distance));
        topRight = Camera.main.ViewportToWorldPoint(new Vector3(1, 1, distance));
    }

    protected virtual void OnEnable()
    {
        TrailRenderer trail = GetComponentInChildren<TrailRenderer>();
        if (trail != null)
        {
            // Clearing the trail stops a reused bullet from drawing a streak from where it last
            // was.
            trail.Clear();
        }
    }

    protected virtual void Update()
    {
        // Return to pool when leaving the screen
        Vector3 position = cachedTransform.position;
        if (position.x > topRight.x || position.x < bottomLeft.x || position.y > topRight.y || position.y < bottomLeft.y)
        {
            ReturnToPool();
        }
    }

    public virtual void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.layer == 17 || col.gameObject.layer == 18)
        {
            return;
        }
        DisplayAttackEffect();
        HitObject(col.gameObject);
        if (destroyOnHit)
        {
            ReturnToPool();
        }
    }

    public void Hit(float damage)
    {
        hp -= damage;
        if (hp <= 0)
        {
            DisplayAttackEffect();
            if (destroyOnHit)
            {
                ReturnToPool();
            }
        }
    }

    public float GetHP()
    {
        return hp;
    }

    protected virtual void HitObject(GameObject obj)
    {
        lock (this)
        {
            IHitable hitable = obj.GetComponent<IHitable>();
            if (hitable != null)
            {
                if (host != null)
                {
                    // Score is read before damage is applied: a target at 3.7 HP hit for 30 gives
                    // 3 points and a kill, while one at 50 HP gives 30 points.
                    if (hitable.GetHP() <= bulletDamage)
                    {
                        host.Score(Mathf.FloorToInt(hitable.GetHP()));
                        host.killCount++;
                    }
                    else
                    {
                        host.Score(Mathf.FloorToInt(bulletDamage));
                    }
                }
                hitable.Hit(bulletDamage);
            }
        }
    }

    protected void DisplayAttackEffect()
    {
        if (diedSound)
        {
            SoundManager.instance.PlaySingle(diedSound);
        }
        if (diedEffect != null)
        {
            diedEffect.GetPooledInstance<PooledObject>(transform.position, null);
        }
    }
}
