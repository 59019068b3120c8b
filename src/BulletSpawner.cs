/*
 * Fires bullets from a gun point in timed rounds. Fire activates the object and runs
 * BulletGenerate, which waits delay and then loops: it optionally finds the nearest visible
 * targets, fires concurrentBullet shots of bulletLevel bullets each through BulletAtIndex, then
 * waits a random interval. BulletAtIndex pulls each bullet from the pool and sets its damage, tag,
 * layer, laser or lifetime settings, speed and host from the owning airplane.
 * BulletRotationAtIndex fans the bullets out. CeaseFire stops the loop, recalls child bullets and
 * deactivates the spawner.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BulletSpawner : PooledObject
{
    public Airplane airplane;

    /// <summary>
    /// Number of bullets fired side by side in each shot; it also limits how many sorted targets
    /// get aimed at.
    /// </summary>
    public int bulletLevel = 1;

    /// <summary>
    /// Bounds in seconds for the random wait between rounds.
    /// </summary>
    public float fireMaxSpeed = 2f;
    public float fireMinSpeed = 1f;
    /// <summary>
    /// Angle in degrees between neighbouring bullets in a fan.
    /// </summary>
    public float bulletDeltaEuler = 10f;

    public int concurrentBullet = 1;//dan dong dac
    public float concurrentBulletDelta = 0.02f;

    public Bullet bulletPrefab;
    public float bulletDamage = 30f;
    public float bulletSpeed = 5f;

    public bool forceDirection = false;

    public float delay;

    /// <summary>
    /// Extra degrees added per concurrent shot, so successive shots in a round can sweep.
    /// </summary>
    public float concurrentBulletDeltaEuler = 0f;

    /// <summary>
    /// Distance each bullet is pushed along its own right axis after spawning.
    /// </summary>
    public float distanceFromCenter = 0f;

    public float presentTime = 0.2f;

    public Transform bulletPosition;

    public Animator gunAnimator;
    public PooledObject fireEff;

    public AudioClip fireSound;

    public bool findTarget;

    /// <summary>
    /// Nearest visible targets, closest first, rebuilt by FindNeareastTargets.
    /// </summary>
    protected List<GameObject> targets = new List<GameObject>();


    /// <summary>
    /// Handle of the running BulletGenerate so that Fire and CeaseFire can stop it.
    /// </summary>
    private Coroutine bulletGenerateCoroutine;

    protected Transform cachedTransform;

    private void Awake()
    {
        cachedTransform = this.gameObject.transform;

        //If not have airplane in inspector
        if (airplane == null)
        {
            airplane = gameObject.GetComponentInParent<Airplane>();
        }
    }
    public virtual void CeaseFire()
    {
        if (bulletGenerateCoroutine != null)
        {
            StopCoroutine(bulletGenerateCoroutine);
            bulletGenerateCoroutine = null;
        }

        // Only bullets parented under the spawner are found here, such as those fired with
        // stickToGun.
        Bullet[] bullets = gameObject.GetComponentsInChildren<Bullet>();
        foreach (var item in bullets)
        {
            item.ReturnToPool();
        }

        // Deactivating the object, once its bullets are recalled, also stops every coroutine on
        // it, including pending gun-animation resets.
        this.gameObject.SetActive(false);
    }

    public virtual void Fire(bool present = false)
    {
        if (bulletPosition == null)
        {
            bulletPosition = cachedTransform;
        }

        // Stopping the old loop first means a second Fire restarts the pattern instead of running
        // two loops at once.
        if (bulletGenerateCoroutine != null)
        {
            StopCoroutine(bulletGenerateCoroutine);
        }

        // The object must be active before StartCoroutine, which Unity does not allow on an
        // inactive object.
        gameObject.SetActive(true);

        bulletGenerateCoroutine = StartCoroutine(BulletGenerate(present));
    }


    private IEnumerator BulletGenerate(bool present = false)
    {
        yield return new WaitForSeconds(delay);

        WaitForSeconds concurrentBulletWait = new WaitForSeconds(concurrentBulletDelta);
        // The random interval is drawn once per Fire call, so every round of one firing run waits
        // the same time.
        WaitForSeconds bulletWait = new WaitForSeconds(Random.Range(fireMinSpeed, fireMaxSpeed));

        while (true)
        {
            if (findTarget)
            {
                FindNeareastTargets();
            }
            // The outer loop is the shots of a round and the inner loop the bullets of one shot;
            // for example, concurrentBullet 3 and bulletLevel 2 fire 6 bullets per round in three
            // bursts.
            for (int j = 0; j < concurrentBullet; j++)
            {
                for (int i = 0; i < bulletLevel; i++)
                {
                    if (!gunAnimator.IsNull())
                    {
                        gunAnimator.SetBool("fire", true);
                    }
                    if (!fireEff.IsNull())
                    {
                        fireEff.GetPooledInstance<PooledObject>(bulletPosition.position, bulletPosition.rotation, bulletPosition);
                    }

                    if (!fireSound.IsNull())
                    {
                        SoundManager.instance.PlaySingle(fireSound);
                    }

                    Bullet bull = BulletAtIndex(i, j, present);
                    if (!bull.IsNull())
                    {
                        // Stick-to-gun bullets schedule the gun's fire flag to clear once they
                        // expire: a laser after its duration plus warn, another bullet after its
                        // SelfDestroy duration, or at once if it has none.
                        if (bull.stickToGun)
                        {
                            if (bull is LaserBullet)
                            {
                                LaserBullet laserBullet = bull as LaserBullet;
                                StartCoroutine(CeaseFire(laserBullet.duration + laserBullet.warn));
                            }
                            else
                            {
                                SelfDestroy selfDes = bull.gameObject.GetComponent<SelfDestroy>();
                                if (!selfDes.IsNull())
                                {
                                    StartCoroutine(CeaseFire(selfDes.duration));
                                }
                                else
                                {
                                    StartCoroutine(CeaseFire(0f));
                                }
                            }
                        }
                    }

                }
                // There is no wait after the last shot, so rounds are spaced only by bulletWait.
                if (j < concurrentBullet - 1)
                {
                    yield return concurrentBulletWait;
                }
            }
            yield return bulletWait;
        }
    }

    IEnumerator CeaseFire(float sec)
    {
        yield return new WaitForSeconds(sec);
        if (!gunAnimator.IsNull())
        {
            gunAnimator.SetBool("fire", false);
        }
    }

    public virtual Bullet BulletAtIndex(int indexLevel, int indexConcurrent, bool present = false)
    {
        if (bulletPosition == null)
        {
            bulletPosition = cachedTransform;
        }

        Transform pos = null;
        // Only stick-to-gun bullets are parented to the firing point, so they move with it.
        if (bulletPrefab.stickToGun)
        {
            pos = bulletPosition;
        }
        Bullet bullet = bulletPrefab.GetPooledInstance<Bullet>(bulletPosition.position, BulletRotationAtIndex(indexLevel, indexConcurrent), pos, false);

        bullet.bulletDamage = bulletDamage;

        // The offset follows the bullet's own rotation, so fanned bullets spread outward from the
        // muzzle.
        bullet.transform.position += bullet.transform.right * distanceFromCenter;

        float warn = 0f;
        // Tag and layer are chosen from the owner's side and from whether the bullet can itself be
        // shot.
        switch (airplane.airplaneType)
        {
            case AirplaneType.Player:
                if (bullet.canHit)
                {
                    bullet.tag = "PlayerBulletHitable";
                    bullet.gameObject.layer = 14;
                }
                else
                {
                    bullet.tag = "PlayerBullet";
                    bullet.gameObject.layer = 16;
                }
                bullet.canHit = false;

                if (findTarget)
                {
                    if (indexLevel < targets.Count)
                    {
                        LookAtTarget aimer = bullet.gameObject.GetComponent<LookAtTarget>();

                        if (!aimer.IsNull())
                        {
                            if (indexLevel < targets.Count)
                            {
                                aimer.target = targets[indexLevel].transform;
                            }
                        }
                    }
                }
                // warn is 0 for player lasers and 1 for enemy and boss lasers; it also feeds the
                // gun's cease delay in BulletGenerate.
                warn = 0f;
                break;
            case AirplaneType.Enemy:
            case AirplaneType.Boss:
                if (bullet.canHit)
                {
                    bullet.tag = "EnemyBulletHitable";
                    bullet.gameObject.layer = 13;
                }
                else
                {
                    bullet.tag = "EnemyBullet";
                    bullet.gameObject.layer = 15;
                }
                warn = 1f;
                break;
        }

        if (bullet is LaserBullet)
        {
            LaserBullet laser = bullet as LaserBullet;
            laser.warn = warn;
        }

        // Present mode marks lasers as present and gives other bullets a SelfDestroy lasting
        // presentTime, adding the component if it is missing.
        if (present)
        {
            if (bullet is LaserBullet)
            {
                LaserBullet laser = bullet as LaserBullet;
                laser.present = true;
            }
            else
            {
                SelfDestroy selfDes = bullet.gameObject.GetComponent<SelfDestroy>();
                if (selfDes.IsNull())
                {
                    selfDes = bullet.gameObject.AddComponent<SelfDestroy>();
                }
                selfDes.duration = presentTime;
            }
        }


        // bulletSpeed is applied only to bullets that move through a BaseMove.
        BaseMove move = bullet.GetComponent<BaseMove>();
        if (move != null)
        {
            move.speed = bulletSpeed;
        }

        // host lets Bullet.HitObject credit score and kills to this airplane.
        bullet.host = airplane;

        bullet.gameObject.SetActive(true);

        return bullet;
    }

    Quaternion BulletRotationAtIndex(int indexLevel, int indexConcurrent)
    {
        Quaternion bulletRotation = bulletPosition.rotation;

        // forceDirection replaces the gun's rotation with straight down for enemies and bosses and
        // straight up for the player.
        if (forceDirection)
        {
            switch (airplane.airplaneType)
            {
                case AirplaneType.Enemy:
                case AirplaneType.Boss:
                    bulletRotation = Quaternion.Euler(new Vector3(0, 0, -90));
                    break;
                case AirplaneType.Player:
                    bulletRotation = Quaternion.Euler(new Vector3(0, 0, 90));
                    break;
            }
        }
        // Targeted bullets return early and skip the fan spread; bullets beyond the target count
        // keep the base rotation.
        if (findTarget)
        {
            if (indexLevel < targets.Count)
            {
                // Face direction
                Vector2 direction2 = targets[indexLevel].transform.position - cachedTransform.position;
                float angle = Mathf.Atan2(direction2.y, direction2.x) * Mathf.Rad2Deg;
                return Quaternion.AngleAxis(angle, Vector3.forward);
            }
            else
            {
                return bulletRotation;
            }
        }

        float evenCountShift = bulletLevel % 2 != 1 ? bulletDeltaEuler / 2 : 0;

        // Fan example with bulletDeltaEuler 10: bulletLevel 3 gives +10, 0 and -10 degrees for i =
        // 0, 1, 2. bulletLevel 2 adds a shift of 5, giving +5 and -5, so the fan stays centred.
        float deltaEuler = (bulletLevel / 2 - indexLevel) * bulletDeltaEuler - evenCountShift;

        deltaEuler += indexConcurrent * concurrentBulletDeltaEuler;

        Vector3 addEuler = new Vector3(0, 0, deltaEuler);
        return Quaternion.Euler(addEuler + bulletRotation.eulerAngles);
    }

    /// <summary>
    /// A spawner is not sent back to a pool; returning it only ceases fire.
    /// </summary>
    public override void ReturnToPool()
    {
        CeaseFire();
    }

    public void FindNeareastTargets()
    {
        // Find targets
        var targetString = string.Empty;
        // Player spawners look for objects tagged Enemy, which EnemyAirplane.Fire sets; enemy and
        // boss spawners look for Player.
        switch (airplane.airplaneType)
        {
            case AirplaneType.Player:
                targetString = "Enemy";
                break;
            case AirplaneType.Boss:
            case AirplaneType.Enemy:
                targetString = "Player";
                break;
        }
        GameObject[] listTarget = GameObject.FindGameObjectsWithTag(targetString);
        targets = new List<GameObject>();
        // Remove objects that are not visible
        foreach (var item in listTarget)
        {
            if (Extension.isVisible(item.transform.position))
            {
                targets.Add(item);
            }
        }
        // Sort by distance
        targets.Sort((x, y) => (x.transform.position - cachedTransform.position).sqrMagnitude.CompareTo((y.transform.position - cachedTransform.position).sqrMagnitude));
    }
}
