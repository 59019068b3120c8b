/*
 * Runs one level. StartGame stores the waves and environment, then a coroutine takes one pooled
 * EnemySpawner per wave at that wave's start time, with an optional boss warning first. Spawner
 * stops and kills are counted. The game ends when every spawner has stopped, or at once if there
 * are no waves. Each kill raises the combo and drops a power-up and gold where the plane is.
 * OnDestroy adds the kill counts to the stored stats when canCount is set.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;

public class GameController : MonoBehaviour
{
    public IGameController sceneController;

    public PlayerController playerController;
    public ResourcesPreload resources;

    public EnemySpawner enemySpawnerPrefab;
    public PooledObject goldBuff;
    public GameObject warnBoss;
    public PooledObject popText;
    public FullWidthScroller background;
    public GameObject cloudEff;
    public Text esText;

    public IDictionary<PowerUpType, int> powerUps;

    public int spawnerCount { get; private set; }
    public int killedCount { get; private set; }
    public int enemyTotal { get; private set; }
    public int spawnerTotal { get; private set; }
    public bool endSpawner { get; private set; }

    bool _gameEnded = false;
    /// <summary>
    /// The setter also mirrors the state into NetworkSync.isPlaying.
    /// </summary>
    public bool gameEnded
    {
        get
        {
            return _gameEnded;
        }

        set
        {
            _gameEnded = value;
            Singleton<NetworkSync>.Instance.isPlaying = !_gameEnded;
        }
    }

    private bool firstWin = false;
    private PowerUp currentPowerUp = null;

    private Vector3 bottomLeft;
    private Vector3 topRight;

    private int _combo = 0;
    /// <summary>
    /// Each change, including a reset to 0, notifies the scene controller.
    /// </summary>
    public int combo
    {
        get
        {
            return _combo;
        }

        private set
        {
            _combo = value;
            if (sceneController != null)
            {
                sceneController.UpdateCombo();
            }
        }
    }

    private int levelEnemy;
    protected StageWave[] waves;
    protected StageEnemyInfo[] enemies;

    public bool canCount = true;
    private int enemyKillTotal = 0;
    private int bossKillTotal = 0;
    /// <summary>
    /// Projects the viewport corners onto the plane at the camera's z distance and insets them by
    /// half a unit. These bounds clamp dropped power-ups horizontally.
    /// </summary>
    private void Awake()
    {
        spawnerCount = 0;
        enemyTotal = 0;

        float distance = Mathf.Abs(Camera.main.transform.position.z);
        bottomLeft = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, distance)) + .5f * Vector3.one;
        topRight = Camera.main.ViewportToWorldPoint(new Vector3(1, 1, distance)) - .5f * Vector3.one;
    }

    public void StartGame(int level, StageWave[] theWaves, LevelEnviroment env, StageEnemyInfo[] theEnemies)
    {
        gameEnded = false;

        endSpawner = false;

        levelEnemy = level;
        waves = theWaves;
        enemies = theEnemies;

        background.texture = env.background;
        cloudEff.SetActive(env.hasCloud);

        StartCoroutine(SpawnEnemy());
    }

    /// <summary>
    /// Restores the time scale and reopens the game. Player regeneration is queued to the
    /// main-thread dispatcher.
    /// </summary>
    public void Continue()
    {
        Time.timeScale = 1;
        gameEnded = false;
        UnityMainThreadDispatcher.Instance().Enqueue(() =>
        {
            playerController.RegeneratePlayer();
        });
    }

    /// <summary>
    /// The totals are added to and never reset. Wave times are counted in whole seconds from the
    /// start, so a wave.time of 2.5 waits 3 seconds. Time spent on warnings is not added to count.
    /// </summary>
    IEnumerator SpawnEnemy()
    {
        if (waves != null)
        {
            foreach (var w in waves)
            {
                spawnerTotal += 1;
                enemyTotal += w.planes.Length;
            }
        }

        if (waves == null || waves.Length == 0)
        {
            EndGame(false);
            yield break;
        }

        int index = 0;
        int oriSpawnerCount = spawnerCount;
        float count = 0;

        while (index < waves.Length)
        {
            StageWave wave = waves[index];
            while (count < wave.time)
            {
                yield return Constants.wait1Sec;
                count += 1;
            }

            //turn warn
            if (wave.warn)
            {
                // A warning wave first waits until every earlier spawner has stopped. For example,
                // index 2 with oriSpawnerCount 0 waits for 2 stops. It then pauses 1 second and
                // shows the warning for 4 seconds.
                if (index != 0)
                {
                    yield return new WaitUntil(() => spawnerCount >= index + oriSpawnerCount);
                }
                yield return Constants.wait1Sec;
                warnBoss.SetActive(true);
                yield return Constants.wait1Sec;
                yield return Constants.wait1Sec;
                yield return Constants.wait1Sec;
                yield return Constants.wait1Sec;
                warnBoss.SetActive(false);
            }

            EnemySpawner spawner = enemySpawnerPrefab.GetPooledInstance<EnemySpawner>();
            spawner.onStop += OnSpawnerStop;
            spawner.onEnemyKilled += OnEnemyKilled;

            spawner.Spawn(levelEnemy, wave, enemies, resources);

            if (esText != null)
            {
                esText.text = spawner.name;
            }

            index++;
        }
    }

    /// <summary>
    /// Unsubscribes from the pooled spawner. When the last spawner stops, the game ends with no
    /// revive.
    /// </summary>
    public void OnSpawnerStop(EnemySpawner spawner)
    {
        spawner.onStop -= OnSpawnerStop;
        spawner.onEnemyKilled -= OnEnemyKilled;

        spawnerCount += 1;

        if (spawnerCount >= spawnerTotal)
        {
            endSpawner = true;
            EndGame(false);
        }
    }

    /// <summary>
    /// Bosses and regular enemies are counted apart for the daily quest counters.
    /// </summary>
    public void OnEnemyKilled(Airplane plane)
    {
        killedCount += 1;
        combo += 1;
        if(plane is Boss)
        {
            bossKillTotal++;
        }
        else
        {
            enemyKillTotal++;
        }

        StartCoroutine(OnEnemyKilling(plane));
    }

    /// <summary>
    /// Each drop waits for the end of a frame and uses the plane's position at that moment.
    /// </summary>
    IEnumerator OnEnemyKilling(Airplane plane)
    {
        yield return new WaitForEndOfFrame();
        SpawnBonusItem(plane.transform.position, plane.powerUp);

        yield return new WaitForEndOfFrame();
        SpawnGold(plane.transform.position, plane.goldReward);
    }

    public void ResetCombo()
    {
        combo = 0;
    }

    /// <summary>
    /// Only the first call reaches the scene controller. Later calls return until gameEnded is
    /// cleared again, for example by Continue.
    /// </summary>
    public void EndGame(bool canRevive)
    {
        if (gameEnded)
            return;

        gameEnded = true;

        if (sceneController != null)
        {
            sceneController.FinishGame(canRevive);
        }
    }

    /// <summary>
    /// Random picks a type using the weights in powerUps. Shield and health drops show the "good"
    /// text, and the others show "perfect". The x position is clamped inside the inset screen
    /// bounds.
    /// </summary>
    public void SpawnBonusItem(Vector3 position, PowerUpType powerUpConfig)
    {
        PowerUp powerUpPrefab = null;
        switch (powerUpConfig)
        {
            case PowerUpType.None:
                break;
            case PowerUpType.Health:
            case PowerUpType.Shield:
            case PowerUpType.Upgrade:
            case PowerUpType.Super:
            case PowerUpType.Boost:
                powerUpPrefab = SingletonScriptableObject<DataManager>.Instance.powerUps[powerUpConfig];
                break;
            case PowerUpType.Random:
                var selectedType = WeightedRandomizer.From(powerUps).TakeOne();
                powerUpPrefab = SingletonScriptableObject<DataManager>.Instance.powerUps[selectedType];
                break;
            default:
                break;
        }

        if (powerUpPrefab != null)
        {
            var txt = popText.GetPooledInstance<PooledObject>();
            txt.transform.position = position;
            if(powerUpPrefab is ShieldActivate || powerUpPrefab is HealthBuff)
            {
                txt.GetComponentInChildren<Text>().text = I2.Loc.ScriptLocalization.good;
            }
            else
            {
                txt.GetComponentInChildren<Text>().text = I2.Loc.ScriptLocalization.perfect;
            }

            this.currentPowerUp = powerUpPrefab.GetPooledInstance<PowerUp>();
            currentPowerUp.transform.position = position;

            //check to show PowerUp
            if (position.x > topRight.x)
            {
                currentPowerUp.transform.position = new Vector3(topRight.x, position.y, 0);
            }

            if (position.x < bottomLeft.x)
            {
                currentPowerUp.transform.position = new Vector3(bottomLeft.x, position.y, 0);
            }
        }

    }

    /// <summary>
    /// Spawns one coin per unit of total, so 0 spawns none. yMove falls between -1 and -0.5, so the
    /// ±2 clamps never apply. For yMove -0.8, the x bounds are 0.8 and -0.8.
    /// </summary>
    public void SpawnGold(Vector3 position, int total)
    {
        for (int i = 0; i < total; i++)
        {
            float mag = 1;
            float yMove = UnityEngine.Random.Range(-mag, -mag / 2);
            float xMove = UnityEngine.Random.Range(Mathf.Max(-yMove, -2), Mathf.Min(yMove, 2));

            PooledObject obj = goldBuff.GetPooledInstance<PooledObject>();
            GoldBuff buff = obj.GetComponentInChildren<GoldBuff>();

            obj.transform.position = position;
            buff.transform.position = position;

            buff.transform.DOLocalMove(new Vector3(xMove, yMove, 0), 1f, false).SetEase(Ease.OutQuad).Restart(true);
        }
    }

    /// <summary>
    /// Marks the game ended and, if canCount is set, adds this session's counts to the stored
    /// counters.
    /// </summary>
    private void OnDestroy()
    {
        gameEnded = true;

        if (canCount)
        {
            PlayerPrefsManager.AddIntValue(AchievementCounter.KilledTotal.ToString(), killedCount);

            //DailyQuestCounter
            PlayerPrefsManager.AddIntValue(DailyQuestCounter.DailyKilledBoss.ToString(), bossKillTotal);
            PlayerPrefsManager.AddIntValue(DailyQuestCounter.DailyKilledEnemy.ToString(), enemyKillTotal);
        }
    }
}
