/*
 * Drives the player's plane. `SetUpPlayer` derives health and a per-weight damage unit from the
 * plane level and pre-game items, and `Fire` starts the spawner group chosen by `bulletCount`.
 * Pickup calls change the bullet count, start timed super fire, boost time scale, or trigger the
 * shield, health and gold. `upgradeTime` is shared by these: while super fire runs, gun upgrades
 * only raise the count, and the count applies when super fire ends. Super fire scales fields on
 * shared spawners, so each multiply by `superSpeed` must be matched by a `fromSuper` deactivate.
 */
using DG.Tweening;
using I2.Loc;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The weight scales both a spawner's damage and its share of the divisor used in `SetUpPlayer`.
/// </summary>
[System.Serializable]
public class WeightedBulletSpawner
{
    public BulletSpawner bulletSpawner;
    public int weight = 1;
}

/// <summary>
/// `mainGunEachLevels` is indexed by bullet count minus one.
/// </summary>
[System.Serializable]
public class BulletSpawnerEachLevel
{
    public WeightedBulletSpawner[] bulletSpawners;
}

public class Player : Airplane
{
    public ShieldSpawner shieldSpawner;
    public GameObject healthBuffEff;
    public GameObject upgradeEff;
    public GameObject boostEff;
    public AirplaneSkill skill;
    public GameObject[] itemHoles;
    public GameObject AIItemHole;

    public BulletSpawnerEachLevel[] mainGunEachLevels;
    public BulletSpawner[] skillBulletSpawners;

    public int skillActiveLevel;
    public float superSpeed = 3;

    public int bulletCount = 1;

    public PooledObject popText;

    public delegate void OnCollectGold(int gold);
    public event OnCollectGold onCollectGold;
    public delegate void OnUpdateBulletCount(int count);
    public event OnUpdateBulletCount onUpdateBulletCount;

    public DisplayScore scoreDisplay;
    int _score;
    public int score
    {
        get
        {
            return _score;
        }
        set
        {
            // The display is updated only when one is assigned.
            _score = value;
            if (!scoreDisplay.IsNull())
            {
                scoreDisplay.ShowScore(_score);
            }

        }
    }
    public GameObject nameBubble;
    public Text nameText;

    private PlayerPlane planeData;
    private PlaneSpec planeSpec;
    private int planeLevel;
    private float upgradeTime;
    public void SetUpPlayer(PlayerPlane aPlaneData, PlaneSpec aPlaneSpec, int bulletUpgrade, int forceLevel = -1)
    {
        planeData = aPlaneData;
        planeSpec = aPlaneSpec;
        // -1 means use the spec's current level.
        if (forceLevel != -1)
        {
            planeLevel = forceLevel;
        }
        else
        {
            planeLevel = planeSpec.currentLevel;
        }
        planeLevel = Mathf.Clamp(planeLevel, 0, planeData.levels.Length - 1);
        var level = planeData.levels[planeLevel];

        maxHealthPoint = level.healthPoint;
        // Pre-game items add a fraction: 100 health with 0.2 applied gives 120.
        maxHealthPoint *= 1 + PlayerPrefsManager.appliedPreItemHealth;
        healthPoint = maxHealthPoint;
        bulletDamage = level.attackPoint;
        bulletDamage *= 1 + PlayerPrefsManager.appliedPreItemAmmo;
        bulletCount = level.bulletCount + bulletUpgrade;
        // Unlike `ActiveCurrentGuns`, this index is not clamped, so `bulletCount` must fall
        // between 1 and the number of groups.
        var data = mainGunEachLevels[bulletCount - 1];
        int weight = 0;
        // Base damage is divided by the sum of bulletLevel × weight. For attack 60 with spawners
        // (level 1, weight 2) and (level 2, weight 1), the sum is 4, giving 15, and
        // `ActiveCurrentGuns` then hands the spawners 30 and 15.
        foreach (var eachWight in data.bulletSpawners)
        {
            weight += eachWight.bulletSpawner.bulletLevel * eachWight.weight;
        }
        if (weight != 0)
        {
            bulletDamage /= weight;
        }
        SetupAirplane(maxHealthPoint, bulletDamage);
    }

    public override void Fire(bool aPresent = false)
    {
        // `present` is stored and passed to every spawner this plane fires.
        present = aPresent;
        ActiveCurrentGuns(bulletCount);
    }
    public override void CeaseFire()
    {
        StopAllCoroutines();
        // The stopped coroutines no longer run their ends: a running boost gives back normal
        // speed and a running super fire divides its spawners back.
        if (boostEff.activeSelf)
        {
            Time.timeScale = 1;
        }
        if (upgradeEff.activeSelf)
        {
            upgradeTime = 0;
            // Undoing the super speed-up on the top group has to come before the plain ceasing
            // below, because `DeactiveAllGuns` here leaves speeds alone.
            DeactiveCurrentGuns(mainGunEachLevels.Length, true);
        }
        shieldSpawner.Deactive();
        upgradeEff.SetActive(false);
        healthBuffEff.SetActive(false);
        boostEff.SetActive(false);

        DeactiveAllGuns();
    }

    public void OpenShield()
    {
        SoundManager.instance.PlaySingle(SingletonScriptableObject<DataManager>.Instance.defaultSounds[SoundType.ItemCollected]);
        shieldSpawner.Activate(SingletonScriptableObject<DataManager>.Instance.powerupShieldDuration);
    }
    public void BuffHealth()
    {
        SoundManager.instance.PlaySingle(SingletonScriptableObject<DataManager>.Instance.defaultSounds[SoundType.ItemCollected]);
        // The integer `Random.Range` excludes its max, so healing is 20 to 34 percent: 200 max
        // health at 27 percent heals 54.
        var percent = Random.Range(20, 35);
        float value = maxHealthPoint * percent / 100;
        healthPoint += value;
        healthBuffEff.SetActive(true);
    }
    public void UpgradeGun()
    {
        SoundManager.instance.PlaySingle(SingletonScriptableObject<DataManager>.Instance.defaultSounds[SoundType.ItemCollected]);
        bulletCount++;
        if (onUpdateBulletCount != null)
        {
            var level = planeData.levels[planeLevel];
            // Reports upgrades above the plane's base count: a base of 2 raised to 4 reports 2.
            onUpdateBulletCount(bulletCount - level.bulletCount);
        }
        // While super fire runs, only the count changes; `UpgradeSuperCheck` restarts the guns
        // with it when super fire ends.
        if (upgradeTime == 0)
        {
            DeactiveAllGuns();
            ActiveCurrentGuns(bulletCount);
        }
    }
    public void UpgradeSuper()
    {
        SoundManager.instance.PlaySingle(SingletonScriptableObject<DataManager>.Instance.defaultSounds[SoundType.ItemCollected]);

        // Picking this up again during super fire only resets the timer to the full duration, so
        // the speed scaling is never applied twice.
        var needStart = upgradeTime == 0;
        if (needStart)
        {
            DeactiveAllGuns();
            // `toSuper` multiplies shared spawner fields: `bulletSpeed` 10 becomes 30 and `delay`
            // 0.3 becomes 0.1 with `superSpeed` 3.
            ActiveCurrentGuns(mainGunEachLevels.Length, true);
        }
        upgradeTime = SingletonScriptableObject<DataManager>.Instance.powerupAmmoDuration;
        if (needStart)
        {
            StartCoroutine(UpgradeSuperCheck());
            upgradeEff.SetActive(true);
        }
    }
    private IEnumerator UpgradeSuperCheck()
    {
        // Counts down one per `wait1Sec` yield.
        while (upgradeTime > 0)
        {
            upgradeTime--;
            yield return Constants.wait1Sec;
        }
        // Divides back on the same top group that was sped up, then restarts the normal group for
        // the current count.
        DeactiveCurrentGuns(mainGunEachLevels.Length, true);
        ActiveCurrentGuns(bulletCount);
        upgradeEff.SetActive(false);
    }
    public void ActiveSpecialSkill()
    {
        skill.Activate();
    }
    public void BuffGold(int gold)
    {
        SoundManager.instance.PlaySingle(SingletonScriptableObject<DataManager>.Instance.defaultSounds[SoundType.CoinCollected]);
        if (onCollectGold != null)
        {
            onCollectGold(gold);
        }
    }

    private void ActiveCurrentGuns(int level, bool toSuper = false)
    {
        // The 1-based level is clamped to the groups: level 5 with four groups uses index 3, and
        // level 0 uses index 0.
        level = Mathf.Clamp(level - 1, 0, mainGunEachLevels.Length - 1);
        var data = mainGunEachLevels[level];
        foreach (var eachWight in data.bulletSpawners)
        {
            eachWight.bulletSpawner.bulletDamage = bulletDamage * eachWight.weight;
            if (toSuper)
            {
                eachWight.bulletSpawner.bulletSpeed *= superSpeed;
                eachWight.bulletSpawner.fireMaxSpeed /= superSpeed;
                eachWight.bulletSpawner.fireMinSpeed /= superSpeed;
                eachWight.bulletSpawner.delay /= superSpeed;
            }
            eachWight.bulletSpawner.Fire(present);
        }
        // Before `SetUpPlayer` there is no plane data, so only the main guns fire.
        if (planeData.IsNull())
        {
            return;
        }
        if (planeLevel >= planeData.skillActiveLevel && planeSpec.unlockSkill)
        {
            foreach (var bulledSpawner in skillBulletSpawners)
            {
                if (toSuper)
                {
                    bulledSpawner.bulletSpeed *= superSpeed;
                    bulledSpawner.fireMaxSpeed /= superSpeed;
                    bulledSpawner.fireMinSpeed /= superSpeed;
                    bulledSpawner.delay /= superSpeed;
                }
                bulledSpawner.Fire(present);
            }
        }
    }
    /// <summary>
    /// Every call in this class passes no flag, so this stops spawners without touching their
    /// speeds.
    /// </summary>
    private void DeactiveAllGuns(bool fromSuper = false)
    {
        foreach (var bulletSpawnerEach in mainGunEachLevels)
        {
            foreach (var eachWight in bulletSpawnerEach.bulletSpawners)
            {
                eachWight.bulletSpawner.CeaseFire();
                if (fromSuper)
                {
                    eachWight.bulletSpawner.bulletSpeed /= superSpeed;
                    eachWight.bulletSpawner.fireMaxSpeed *= superSpeed;
                    eachWight.bulletSpawner.fireMinSpeed *= superSpeed;
                    eachWight.bulletSpawner.delay *= superSpeed;
                }
            }
        }
        foreach (var bulletSpawner in skillBulletSpawners)
        {
            bulletSpawner.CeaseFire();
            if (fromSuper)
            {
                bulletSpawner.bulletSpeed /= superSpeed;
                bulletSpawner.fireMaxSpeed *= superSpeed;
                bulletSpawner.fireMinSpeed *= superSpeed;
                bulletSpawner.delay *= superSpeed;
            }
        }
    }
    private void DeactiveCurrentGuns(int level, bool fromSuper = false)
    {
        level = Mathf.Clamp(level - 1, 0, mainGunEachLevels.Length - 1);
        var data = mainGunEachLevels[level];
        foreach (var eachWight in data.bulletSpawners)
        {
            eachWight.bulletSpawner.CeaseFire();
            if (fromSuper)
            {
                eachWight.bulletSpawner.bulletSpeed /= superSpeed;
                eachWight.bulletSpawner.fireMaxSpeed *= superSpeed;
                eachWight.bulletSpawner.fireMinSpeed *= superSpeed;
                eachWight.bulletSpawner.delay *= superSpeed;
            }
        }
        // The same skill condition as `ActiveCurrentGuns`, so exactly the skill spawners it sped
        // up are restored.
        if (planeLevel >= planeData.skillActiveLevel && planeSpec.unlockSkill)
        {
            foreach (var bulledSpawner in skillBulletSpawners)
            {
                bulledSpawner.CeaseFire();
                if (fromSuper)
                {
                    bulledSpawner.bulletSpeed /= superSpeed;
                    bulledSpawner.fireMaxSpeed *= superSpeed;
                    bulledSpawner.fireMinSpeed *= superSpeed;
                    bulledSpawner.delay *= superSpeed;
                }
            }
        }
    }

    public void Boost()
    {
        StartCoroutine(Boosting());
    }
    private IEnumerator Boosting()
    {
        SingletonObject<EventDispatcher>.Instance.PostEvent(EventID.OnPlayerBoostSpeed);
        boostEff.SetActive(true);
        // The wait uses real time, so a 5-second boost lasts 5 real seconds, which is 15 seconds
        // of game time at scale 3.
        Time.timeScale = 3;
        yield return new WaitForSecondsRealtime(SingletonScriptableObject<DataManager>.Instance.powerupBoostDuration);
        boostEff.SetActive(false);
        Time.timeScale = 1;
    }

    public override void Score(int theScore)
    {
        base.Score(theScore);
        // The base handler runs first, then the local total is raised, which refreshes the
        // display.
        score += theScore;
    }

}
