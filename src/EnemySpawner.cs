/*
 * Spawns one wave of enemy airplanes from pools at set times, moves each along a loaded path and
 * links paired enemies with laser beams. Spawn resets the per-wave state, builds a two-way pairing
 * table from the wave's laser strings, then starts a coroutine that creates the planes in wave
 * order and waits for each plane's time. A plane either flies to its path's first waypoint with
 * its colliders off, or starts the path at once; death and kill handlers are attached and firing
 * starts only after that. OnEnemyDied counts deaths and frees the lasers tied to the dead plane.
 * When the count reaches the wave total it raises onStop and returns the spawner to its pool.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;

public class EnemySpawner : PooledObject
{

    public Airplane enemyPrefab;
    public LaserBullet laserPrefab;
    public bool destroyOnComplete = true;
    public DOTweenPath tweenPath;

    public event OnAirplaneKilled onEnemyKilled;

    /// <summary>
    /// Maps a plane index to a partner index to the laser between them. Each pair is stored under
    /// both indices, and the value is null until the laser is made or after it has been freed.
    /// </summary>
    private Dictionary<int, Dictionary<int, LaserBullet>> _laserDict = new Dictionary<int, Dictionary<int, LaserBullet>>();

    public delegate void OnStop(EnemySpawner spawner);
    public event OnStop onStop;

    /// <summary>
    /// Counts deaths reported through OnEnemyDied in the current wave and is compared with the wave
    /// total to decide when to stop.
    /// </summary>
    protected int enemyCount;
    /// <summary>
    /// Used as the exponent when health and damage are scaled in InitPlaneAtIndex.
    /// </summary>
    protected int levelEnemy;
    protected StageWave wave;
    protected StageEnemyInfo[] enemies;
    protected ResourcesPreload resources;

    /// <summary>
    /// Holds the spawned planes by wave index. The entry is null when a plane's info index was out
    /// of range.
    /// </summary>
    private List<Airplane> planes = new List<Airplane>();

    /// <summary>
    /// Every piece of per-wave state is reset here because a pooled spawner is reused. The laser
    /// table must be built before the coroutine starts, since the coroutine reads it at each spawn.
    /// </summary>
    public virtual void Spawn(int level, StageWave theWave, StageEnemyInfo[] theEnemies, ResourcesPreload theResources)
    {
        enemyCount = 0;
        levelEnemy = level;
        wave = theWave;
        enemies = theEnemies;
        resources = theResources;
        _laserDict = new Dictionary<int, Dictionary<int, LaserBullet>>();
        planes = new List<Airplane>();
        GenerateEnemyLaser();
        StartCoroutine(EnemyGenerate());
    }

    /// <summary>
    /// onStop is raised before ReturnToPool, so listeners can unsubscribe from this instance while
    /// it is still theirs.
    /// </summary>
    public void OnSpawnerStop()
    {
        enemyCount = 0;

        if (onStop != null)
        {
            onStop(this);
        }

        ReturnToPool();
    }

    /// <summary>
    /// Each entry "a,b" adds a null slot in both directions. For example, "0,2" creates
    /// _laserDict[0][2] and _laserDict[2][0]. An entry that does not split into exactly two fields
    /// is skipped. A field that is not a number makes int.Parse throw. A pair that is already
    /// present makes Dictionary.Add throw.
    /// </summary>
    private void GenerateEnemyLaser()
    {
        if(wave.lasers == null)
        {
            return;
        }

        string[] delimiters = new string[] { "," };

        for (int k = 0; k < wave.lasers.Length; k++)
        {
            string s = wave.lasers[k];
            if (string.IsNullOrEmpty(s))
            {
                continue;
            }

            string[] arr = s.Split(delimiters, System.StringSplitOptions.RemoveEmptyEntries);

            if (arr.Length == 2)
            {
                int a = int.Parse(arr[0]);
                int b = int.Parse(arr[1]);

                Dictionary<int, LaserBullet> dic = new Dictionary<int, LaserBullet>();

                if (_laserDict.ContainsKey(a))
                {
                    dic = _laserDict[a];
                }

                dic.Add(b, null);
                _laserDict[a] = dic;

                // A new dictionary is needed here because the previous one now belongs to index a.
                dic = new Dictionary<int, LaserBullet>();
                if (_laserDict.ContainsKey(b))
                {
                    dic = _laserDict[b];
                }

                dic.Add(a, null);
                _laserDict[b] = dic;
            }
        }
    }

    /// <summary>
    /// Plane times are measured from the start of the wave, so each wait is the gap to the previous
    /// plane. For example, times 0, 1.5, 1.5 and 4 give waits of 0, 1.5, 0 and 2.5. A laser is made
    /// when the later of its two partners spawns, so partners with a higher index are skipped here
    /// and handled when that plane appears.
    /// </summary>
    private IEnumerator EnemyGenerate()
    {
        float timeCount = 0;

        for(int i = 0; i < wave.planes.Length; i += 1)
        {
            StageEnemy plane = wave.planes[i];
            float deltaTime = plane.time - timeCount;
            if (deltaTime > 0)
            {
                yield return new WaitForSeconds(deltaTime);
            }

            timeCount = plane.time;

            Airplane enemy = InitPlaneAtIndex(i);
            // Because i rises from 0 and one entry is added at each step, this insert acts as an
            // append and keeps planes[k] as the plane at wave index k.
            planes.Insert(i, enemy);

            // A null plane from a bad info index gets no lasers.
            if (enemy != null && _laserDict.ContainsKey(i))
            {
                Dictionary<int, LaserBullet> dic = _laserDict[i];
                List<int> keys = new List<int>(dic.Keys);
                foreach(var key in keys)
                {
                    LaserBullet laser = dic[key];
                    if (key > i)
                    {
                        continue;
                    }

                    // No laser is drawn to a partner that was never made or has already been pooled
                    // or deactivated.
                    if (planes[key] == null || !planes[key].gameObject.activeInHierarchy)
                    {
                        continue;
                    }

                    Transform head = planes[i].transform;
                    Transform tail = planes[key].transform;

                    // The look rotation toward the partner has its x and y parts cleared, so the
                    // laser turns only around z in the 2D view.
                    Quaternion q = Quaternion.LookRotation(tail.position - head.position, Vector3.right);
                    q.x = 0;
                    q.y = 0;
                    // The laser is parented to the newer plane (head), and tailPos follows the
                    // older partner.
                    laser = laserPrefab.GetPooledInstance<LaserBullet>(head.position, q, head, false);
                    laser.tailPos = tail;
                    laser.gameObject.SetActive(true);

                    // The laser is stored under both indices so that whichever plane dies first
                    // can find and free it.
                    _laserDict[i][key] = laser;
                    _laserDict[key][i] = laser;
                }
            }
        }

        OnFinishSpawn();
    }

    /// <summary>
    /// An out-of-range info index logs an error and yields null. Stats grow by compound scaling: hp
    /// 100, healthPointDelta 0.1 and level 2 give 100 × 1.1² = 121. The enemyPrefab field is
    /// overwritten on each call.
    /// </summary>
    protected virtual Airplane InitPlaneAtIndex(int index)
    {
        StageEnemy stagePlane = wave.planes[index];
        if (stagePlane.info >= enemies.Length)
        {
            Debug.LogError("Wrong plane info: " + stagePlane.info);
            return null;
        }

        StageEnemyInfo info = enemies[stagePlane.info];
        enemyPrefab = SingletonScriptableObject<DataManager>.Instance.enemies[info.id];
        Airplane enemy = enemyPrefab.GetPooledInstance<Airplane>();
        enemy.transform.position = this.transform.position;

        enemy.powerUp = stagePlane.item;
        enemy.goldReward = stagePlane.coin;

        enemy.SetupAirplane(info.hp * Mathf.Pow(1 + enemy.healthPointDelta, levelEnemy), info.dam * Mathf.Pow(1 + enemy.damageDelta, levelEnemy));

        StagePath stagePath = resources.Load<StagePath>("Paths/" + stagePlane.path);

        //Start enemy position
        switch (stagePath.moveToPath)
        {
            case StagePathStartFrom.Top:
                enemy.transform.position = new Vector3(0, 6, 0);
                break;
            case StagePathStartFrom.Left:
                enemy.transform.position = new Vector3(-5, 3, 0);
                break;
            case StagePathStartFrom.Right:
                enemy.transform.position = new Vector3(5, 3, 0);
                break;
        }

        // Colliders stay off during the entrance flight so the plane cannot be hit. ActiveAfter
        // turns them back on after the plane reaches the first waypoint.
        if (stagePath.moveToPath != StagePathStartFrom.None)
        {
            Collider2D[] cols = enemy.gameObject.GetComponentsInChildren<Collider2D>();
            foreach (Collider2D c in cols)
            {
                c.enabled = false;
            }

            if (stagePath.orient)
            {
                Quaternion rotation = Quaternion.LookRotation(enemy.transform.position - stagePath.Path().wps[0], Vector3.right);
                rotation.x = 0;
                rotation.y = 0;
                enemy.transform.rotation = rotation;
            }

            // The plane flies to the path start in 2 seconds. Only then does the path tween run
            // and the plane become active.
            enemy.transform.DOMove(stagePath.Path().wps[0], 2f, false).OnComplete(() =>
            {
                TweenerCore<Vector3, Path, PathOptions> tween = MoveAlongPath(enemy, index);
                if (tween != null)
                {
                    tween.Restart(true);
                }

                StartCoroutine(ActiveAfter(0f, enemy, index));
            }).Restart(true);
        }
        else
        {
            TweenerCore<Vector3, Path, PathOptions> tween = MoveAlongPath(enemy, index);
            if (tween != null)
            {
                tween.Restart(true);
            }

            SetUpPlane(enemy, index);
        }

        // The spawner moves to where the first plane is at this point. Later planes are first
        // placed at the spawner's position.
        if (index == 0)
        {
            transform.position = enemy.transform.position;
        }

        return enemy;
    }

    /// <summary>
    /// Turns the plane's colliders back on and runs SetUpPlane after the delay. The only caller
    /// here passes 0.
    /// </summary>
    IEnumerator ActiveAfter(float sec, Airplane plane, int index)
    {
        yield return new WaitForSeconds(sec);

        Collider2D[] cols = plane.gameObject.GetComponentsInChildren<Collider2D>();
        foreach (Collider2D c in cols)
        {
            c.enabled = true;
        }

        SetUpPlane(plane, index);
    }

    /// <summary>
    /// Subscribes to the plane's death and kill events before it starts firing. A boss whose skill
    /// is AirplaneSkillMitosis gets a reference to this spawner.
    /// </summary>
    protected virtual void SetUpPlane(Airplane plane, int index)
    {
        plane.onDied += new Airplane.OnAirplaneDied(OnEnemyDied);
        plane.onKilled += new OnAirplaneKilled(OnEnemyKilled);

        plane.Fire(false);

        if (plane is Boss)
        {
            Boss boss = plane as Boss;
            if(boss.skill != null && boss.skill is AirplaneSkillMitosis)
            {
                AirplaneSkillMitosis mitosis = boss.skill as AirplaneSkillMitosis;
                mitosis.spawner = this;
            }
        }
    }

    /// <summary>
    /// Returns a paused, speed-based path tween that the caller restarts. If the path has no
    /// waypoints, the plane is sent straight to OnCompleteTween and null is returned.
    /// </summary>
    protected virtual TweenerCore<Vector3, Path, PathOptions> MoveAlongPath(Airplane plane, int index)
    {
        TweenerCore<Vector3, Path, PathOptions> tween;

        StageEnemy stagePlane = wave.planes[index];

        StagePath stagePath = resources.Load<StagePath>("Paths/" + stagePlane.path);

        // Move along path
        tweenPath = stagePath.Path();

        if (tweenPath.wps.Count <= 0)
        {
            OnCompleteTween(plane, index);
            return null;
        }

        plane.transform.position = tweenPath.wps[0];
        StageEnemyInfo info = enemies[stagePlane.info];

        // Because of SetSpeedBased, info.speed is taken as units per second rather than as a
        // duration.
        tween = plane.transform.DOPath(tweenPath.wps.ToArray(), info.speed, tweenPath.pathType, PathMode.TopDown2D, 10).Pause().SetEase(tweenPath.easeType)
                .SetSpeedBased(true).SetLoops(tweenPath.loops, tweenPath.loopType);

        switch (tweenPath.orientType)
        {
            case OrientType.LookAtPosition:
                tween.SetLookAt(tweenPath.lookAtPosition, tweenPath.forwardDirection, tweenPath.upDirection);
                break;
            case OrientType.LookAtTransform:
                tween.SetLookAt(tweenPath.lookAtTransform, tweenPath.forwardDirection, tweenPath.upDirection);
                break;
            case OrientType.ToPath:
                tween.SetLookAt(tweenPath.lookAhead, tweenPath.forwardDirection, tweenPath.upDirection);
                break;
            default:
            case OrientType.None:
                // With no orientation set, the plane faces a fixed -90 degrees about z.
                plane.transform.rotation = Quaternion.Euler(0, 0, -90);
                break;
        }

        // OnComplete fires only after every loop has finished. The path's flag decides whether the
        // plane then goes back to the pool or starts its behavior.
        if (stagePath.destroyOnComplete)
        {
            tween.OnComplete(() =>
            {
                OnCompleteTween(plane, index);
            });
        }
        else
        {
            tween.OnComplete(() =>
            {
                ActivateEnemyBehavior(plane, index);
            });
        }

        // A path with a non-linear ease sets the animator's "attack" flag.
        if (tweenPath.easeType != Ease.Linear)
        {
            plane.animator.SetBool("attack", true);
        }

        // A rolling path turns on manualTurn and sets the animator's "pose" to -0.1 for left or
        // 0.1 for right.
        if (stagePath.roll != StagePathRoll.None)
        {
            plane.manualTurn = true;
            switch (stagePath.roll)
            {
                case StagePathRoll.Left:
                    if (!plane.animator.IsNull())
                        plane.animator.SetFloat("pose", -0.1f);

                    break;
                case StagePathRoll.Right:
                    if (!plane.animator.IsNull())
                        plane.animator.SetFloat("pose", 0.1f);

                    break;
            }
        }

        return tween;
    }

    /// <summary>
    /// Overridable end-of-path handling. The default returns the plane to its pool.
    /// </summary>
    public virtual void OnCompleteTween(Airplane plane, int index)
    {
        plane.ReturnToPool();
    }

    public virtual void ActivateEnemyBehavior(Airplane plane, int index)
    {
        if (!plane.behavior.IsNull())
            plane.behavior.Activate();
    }

    /// <summary>
    /// Unsubscribes first so a second report from the same plane is not counted through these
    /// handlers. A dying boss with a mitosis skill doubles the target, so 5 planes means 10 deaths
    /// are needed. The plane's index is found by search, and its lasers are freed and nulled in
    /// both directions so the partner's later death skips them.
    /// </summary>
    public virtual void OnEnemyDied(Airplane plane)
    {
        plane.onDied -= new Airplane.OnAirplaneDied(OnEnemyDied);
        plane.onKilled -= new OnAirplaneKilled(OnEnemyKilled);

        if (!plane.behavior.IsNull())
            plane.behavior.Deactivate();

        enemyCount += 1;

        int totalCount = wave.planes.Length;
        if (plane is Boss)
        {
            Boss boss = plane as Boss;
            if (boss.skill != null && boss.skill is AirplaneSkillMitosis)
            {
                totalCount *= 2;
            }
        }

        for (int i = 0; i < planes.Count; i++)
        {
            if (plane.Equals(planes[i]))
            {
                if (_laserDict.ContainsKey(i))
                {
                    Dictionary<int, LaserBullet> dic = _laserDict[i];
                    List<int> keys = new List<int>(dic.Keys);
                    foreach (var key in keys)
                    {
                        LaserBullet laser = dic[key];
                        if (laser.IsNull())
                        {
                            continue;
                        }

                        laser.ReturnToPool();
                        laser.tailPos = null;

                        _laserDict[i][key] = null;
                        _laserDict[key][i] = null;
                    }
                }

                break;
            }
        }

        if (enemyCount >= totalCount)
        {
            OnSpawnerStop();
        }
    }

    /// <summary>
    /// Forwards kills to onEnemyKilled subscribers only. Deaths are counted separately in
    /// OnEnemyDied.
    /// </summary>
    public void OnEnemyKilled(Airplane plane)
    {
        if (onEnemyKilled != null)
        {
            onEnemyKilled(plane);
        }
    }

    /// <summary>
    /// Overridable hook run once the spawn coroutine has created every plane in the wave.
    /// </summary>
    public virtual void OnFinishSpawn()
    {
    }

    /// <summary>
    /// Overridable. This base version always returns 0.
    /// </summary>
    public virtual int ActualEnemyTotal()
    {
        return 0;
    }
}
