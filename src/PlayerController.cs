/*
 * Spawns and drives the player plane and an optional AI support plane for a round. StartGame takes
 * both from pools and flies them to their start points with tweens, and hands over control and
 * firing only when the player arrives. Update turns single-finger drags into world-space movement
 * and keeps the plane inside the camera view. Player events feed the health alert, the upgrade
 * count and the gold total. OnGameFinish detaches those events and sets gameEnded, which freezes
 * input until RegeneratePlayer or ChangePlayer brings a plane back. The bomb and special-skill
 * methods clear the screen or trigger plane skills, then restart the skill button.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class PlayerController : MonoBehaviour
{
    public GameController gameController;
    /// <summary>
    /// When true, the AI plane keeps its item holes shown and is labelled P2; otherwise its holes
    /// are hidden and it is labelled Support.
    /// </summary>
    public bool AICanApplyItem = false;
    public bool AIUnlockSkill = false;
    /// <summary>
    /// Zero makes the AI fly in together with the player; any other value first hides the AI for
    /// that many seconds in CallSupport.
    /// </summary>
    public float AIOutDelay = 0;
    public int playerIndex = -1;
    public int playerLevel = -1;
    /// <summary>
    /// Above zero, the player's plane spec is copied with its skill unlocked before set-up.
    /// </summary>
    public int unlockSkill = -1;
    public int AILevel = -1;
    /// <summary>
    /// -1 makes GenerateAI pick a random support plane; the pick is stored here, so later calls
    /// reuse it.
    /// </summary>
    public int AIIndex = -1;
    public Vector3 startPosition;
    /// <summary>
    /// Player target when the AI enters at once; the AI heads to the same point mirrored on x.
    /// </summary>
    public Vector3 startPositionWithAI;
    public Slider healthSlider;
    public DisplayScore scoreDisplay;
    public GameObject alert;
    public ProgressButton skillButton; //Button for special skill.
    public Text powerUpUpgrade;
    public GameObject bombEff;

    public float speedMoving = 3f;

    [HideInInspector]
    public Player player;
    [HideInInspector]
    public Player AI;
    public int goldCollected;

    public delegate void OnUpgradePower(int count);
    public event OnUpgradePower onUpdatePower;

    Vector3 currentMousePos;
    /// <summary>
    /// Clamp bounds for the player plane, computed once in Awake.
    /// </summary>
    Vector3 bottomLeft;
    Vector3 topRight;

    /// <summary>
    /// Set by OnGameFinish; while true, drag input and clamping are both skipped.
    /// </summary>
    bool gameEnded;
    /// <summary>
    /// Last bullet upgrade count reported by the player, passed into SetUpPlayer so a regenerated
    /// plane keeps its upgrades; GenerateAI passes 0 instead.
    /// </summary>
    int upgradeCount;

    private void Awake()
    {
        if (!skillButton.IsNull()) 
        {
            // The skill button is only shown when a skill pre-item was applied.
            skillButton.gameObject.SetActive(PlayerPrefsManager.appliedPreItemSkill > 0);
        }
        // The viewport corners are projected at the camera's distance and moved half a unit inward
        // on each axis. If the view spans x from -3 to 3, the plane is held between -2.5 and 2.5.
        var distance = Mathf.Abs(Camera.main.transform.position.z);

        bottomLeft = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, distance))
                     + 0.5f * Vector3.one;

        topRight = Camera.main.ViewportToWorldPoint(new Vector3(1, 1, distance))
                   - 0.5f * Vector3.one;
    }

    public void StartGame()
    {
        Player newPlayer;
        if (player.IsNull())
        {
            newPlayer = GeneratePlayer(playerIndex);
        }
        else
        {
            newPlayer = player;
        }

        // GenerateAI returns null when no support pre-item was applied, which skips the whole AI
        // branch below.
        AI = GenerateAI();
        
        var position = startPosition;
        if (!AI.IsNull())
        {
            newPlayer.nameBubble.SetActive(true);
            newPlayer.nameText.text = "P1";
            if (AICanApplyItem)
            {
                AI.nameText.text = "P2";
            }
            else
            {
                AI.nameText.text = "Support";
            }
            AI.nameBubble.SetActive(true);
            if (AIOutDelay == 0)
            {
                position = startPositionWithAI;
                // With startPositionWithAI at (1.5, -3, 0), the player heads to that point and the
                // AI to (-1.5, -3, 0); each plane starts firing only when its own tween ends.
                AI.transform.DOMove(Vector3.Scale(startPositionWithAI, new Vector3(-1, 1, 1)), 2f).OnComplete(() =>
                {
                    AI.Fire();
                }).Restart();
            }
            else
            {
                StartCoroutine(CallSupport());
            }
        }

        // A newly generated plane is stored in player only once this tween finishes, so Update
        // cannot drag it during the fly-in; the scene controller starts the round after arrival.
        newPlayer.transform.DOMove(position, 2f).OnComplete(() =>
        {
            player = newPlayer;
            player.Fire();
            gameController.sceneController.StartGame();
        }).Restart();
    }

    public Player GeneratePlayer(int forcePlayerIndex)
    {
        // -1 means use the saved airplane selection; the resolved index stays in playerIndex so
        // RegeneratePlayer spawns the same plane.
        playerIndex = forcePlayerIndex;
        if (playerIndex == -1)
        {
            playerIndex = PlayerPrefsManager.selectedAirplane;   
        }
        PlayerPlane playerPlane = SingletonScriptableObject<DataManager>.Instance.playerPlanes[playerIndex];
        
        PlaneSpec playerSpec = PlayerPrefsManager.playerPlaneDataList[playerIndex];

        Player player = playerPlane.planePrefab.GetPooledInstance<Player>();
        // These four subscriptions are removed again in OnGameFinish.
        player.onKilled += OnPlayerDied;
        player.onUpdateHealthPoint += OnPlayerUpdateHealthPoint;
        player.onUpdateBulletCount += OnPlayerUpdateBulletCount;
        player.onCollectGold += OnPlayerCollectGold;
        player.transform.position = transform.position;
        player.transform.rotation = playerPlane.planePrefab.transform.rotation;

        SkeletonAnimator skeletonAnimator = player.gameObject.GetComponentInChildren<SkeletonAnimator>();
        // Player and AI are taken from the same plane prefabs, so alpha is set on every spawn:
        // fully opaque here, 0.7 for the AI.
        if (skeletonAnimator != null)
        {
            skeletonAnimator.skeleton.a = 1;
        }

        player.tag = "Player";
        foreach (var obj in player.itemHoles)
        {
            obj.SetActive(true);
        }
        // The skill is unlocked on a copy, so the saved spec entry keeps its own flag.
        if (unlockSkill > 0)
        {
            playerSpec = new PlaneSpec { currentLevel = playerSpec.currentLevel, state = playerSpec.state, unlockSkill = true };
        }
        player.SetUpPlayer(playerPlane, playerSpec, upgradeCount, playerLevel);

        player.hpSlider = healthSlider;
        player.scoreDisplay = scoreDisplay;
        if (player.hpSlider != null)
        {
            player.hpSlider.gameObject.SetActive(true);
        }
        player.UpdateHealthBar();
        // The prefab carries an AIController; it stays off for the human-controlled plane and is
        // switched on in GenerateAI.
        player.gameObject.GetComponent<AIController>().enabled = false;
        return player;
    }

    Player GenerateAI()
    {
        if (PlayerPrefsManager.appliedPreItemSupport <= 0)
        {
            return null;
        }
        if (AIIndex == -1)
        {
            // Integer Random.Range excludes its upper bound, so with five planes the index falls
            // between 0 and 3.
            AIIndex = UnityEngine.Random.Range(0, SingletonScriptableObject<DataManager>.Instance.playerPlanes.Length - 1); //random support plane
        }
        PlayerPlane playerPlane = SingletonScriptableObject<DataManager>.Instance.playerPlanes[AIIndex];
        
        PlaneSpec playerSpec = PlayerPrefsManager.playerPlaneDataList[AIIndex];

        Player player = playerPlane.planePrefab.GetPooledInstance<Player>();
        // Only the kill event is subscribed for the AI; its health, bullets and gold are not
        // tracked here.
        player.onKilled += OnAIDied;
        player.transform.position = transform.position;
        player.transform.rotation = playerPlane.planePrefab.transform.rotation;

        SkeletonAnimator skeletonAnimator = player.gameObject.GetComponentInChildren<SkeletonAnimator>();
        if (skeletonAnimator != null)
        {
            skeletonAnimator.skeleton.a = 0.7f;
        }

        player.tag = "AI";
        foreach (var obj in player.itemHoles)
        {
            if (AICanApplyItem)
            {
                obj.SetActive(true);
            }
            else
            {
                obj.SetActive(false);
            }
        }

        if (AIUnlockSkill)
        {
            playerSpec = new PlaneSpec { currentLevel = playerSpec.currentLevel, state = playerSpec.state, unlockSkill = true };
        }
        player.SetUpPlayer(playerPlane, playerSpec, 0, AILevel);

        player.gameObject.GetComponent<AIController>().enabled = true;
        
        return player;
    }

    public void RegeneratePlayer()
    {
        lock (this)
        {
            // Does nothing while the current plane is still active, so repeated calls cannot spawn
            // a second plane.
            if (player.gameObject.activeInHierarchy)
            {
                return;
            }

            if (AI != null)
            {
                // Undoes the pause that OnGameFinish put on the AI controller.
                AI.gameObject.GetComponent<AIController>().pause = false;
            }
            // GeneratePlayer resubscribes the event handlers that OnGameFinish removed, and the
            // shield covers the new plane on its way back to startPosition.
            player = GeneratePlayer(playerIndex);
            player.OpenShield();
            
            
            player.transform.DOMove(startPosition, 2f).OnComplete(() =>
            {
                // gameEnded is cleared only on arrival, so input stays frozen during the return
                // flight; if the spawner has already run out by then, the game is ended at once
                // with false.
                gameEnded = false;
                player.Fire();
                if (AI != null)
                {
                    AI.Fire();
                }
                if (gameController.endSpawner) 
                {
                    gameController.EndGame(false);
                }
            }).Restart();
        }
    }

    IEnumerator CallSupport()
    {
        // The AI starts hidden and appears after AIOutDelay seconds of scaled time.
        AI.gameObject.SetActive(false);
        yield return new WaitForSeconds(AIOutDelay);
        AI.gameObject.SetActive(true);
        
        // The entry tween is set to ignore Time.timeScale, so it completes even if the game is
        // paused when the AI appears.
        AI.transform.DOMove(Vector3.Scale(startPositionWithAI, new Vector3(-1, 1, 1)), 2f).OnComplete(() =>
        {
            AI.Fire();
        }).SetUpdate(UpdateType.Normal, true).Restart();
    }

    void Update()
    {
        if (Input.touchCount > 0)
        {
            // Only the first touch is read.
            Touch touch = Input.GetTouch(0);
            Vector3 currentPos = touch.position;
            if (touch.phase == TouchPhase.Began)
            {
                // The touch start is recorded before the checks below, so the first Moved frame
                // measures from where the finger went down.
                currentMousePos = currentPos;
            }
            
            // Move
            if (player.IsNull() || !player.isVisible() || gameEnded)
            {
                return;
            }
            
            if (Time.timeScale == 0)
            {
                return;
            }

            if (touch.phase == TouchPhase.Moved)
            {
                // Both screen points pass through the same camera conversion and only their x and
                // y difference is added. The plane therefore moves by the finger's drag rather
                // than snapping to the finger.
                var currentWorldPos = Camera.main.ScreenToWorldPoint(currentMousePos);
                var newWorldPos = Camera.main.ScreenToWorldPoint(currentPos);
                player.transform.position += new Vector3(newWorldPos.x - currentWorldPos.x, newWorldPos.y - currentWorldPos.y, 0);
                currentMousePos = currentPos;
            }
        }
        
        // Clamp position
        if (player.IsNull() || gameEnded)
        {
            return;
        }
        
        // Each axis is clamped on its own and z is forced to 0. This runs every frame even without
        // touches, so other movement is held inside the bounds as well.
        if (player.transform.position.x > topRight.x)
        {
            player.transform.position = new Vector3(topRight.x, this.player.transform.position.y, 0);
        }
        if (player.transform.position.x < bottomLeft.x)
        {
            player.transform.position = new Vector3(bottomLeft.x, this.player.transform.position.y, 0);
        }

        if (player.transform.position.y > topRight.y)
        {
            player.transform.position = new Vector3(this.player.transform.position.x, topRight.y, 0);
        }
        if (player.transform.position.y < bottomLeft.y)
        {
            player.transform.position = new Vector3(this.player.transform.position.x, bottomLeft.y, 0);
        }
    }

    public void LaunchBomb()
    {
        // KillSequence clears enemy bullets, then bullet-hitable objects, then damages enemies,
        // with a short pause between groups and after each enemy.
        bombEff.SetActive(true);
        StartCoroutine(KillSequence());
        skillButton.ActiveAfter(SingletonScriptableObject<DataManager>.Instance.powerupSkillDuration);
    }

    IEnumerator KillSequence()
    {
        // One wait object is reused for every pause in the sequence.
        WaitForSeconds wait = new WaitForSeconds(0.005f);

        GameObject[] bullets = GameObject.FindGameObjectsWithTag("EnemyBullet");
        foreach (GameObject b in bullets)
        {
            PooledObject pooled = b.GetComponent<PooledObject>();
            // Objects without a PooledObject are left in place.
            if (pooled.IsNull())
            {
                continue;
            }
            pooled.ReturnToPool();
        }
        yield return wait;

        GameObject[] bulletHitables = GameObject.FindGameObjectsWithTag("EnemyBulletHitable");
        foreach (GameObject b in bulletHitables)
        {
            PooledObject pooled = b.GetComponent<PooledObject>();
            if (pooled.IsNull())
            {
                continue;
            }
            pooled.ReturnToPool();
        }
        yield return wait;
        
        GameObject[] targets = GameObject.FindGameObjectsWithTag("Enemy");
        foreach (GameObject enemy in targets)
        {
            Airplane plane = enemy.GetComponent<Airplane>();
            Collider2D col = enemy.GetComponent<Collider2D>();
            // Only enemies with an Airplane and an active, enabled collider are hit.
            if (!plane.IsNull() && !col.IsNull() && col.isActiveAndEnabled)
            {
                // Non-boss enemies take float.MaxValue; a boss takes a quarter of its maximum
                // health, so a boss with 800 loses 200.
                float damage = float.MaxValue;
                if (plane.airplaneType == AirplaneType.Boss)
                {
                    damage = plane.maxHealthPoint / 4;
                }
                plane.Hit(damage);
                yield return wait;
            }
        }
    }
    
    public void LauchSpecialSkill()
    {
        player.ActiveSpecialSkill();
        // The skill button is restarted with a fixed 60, while LaunchBomb passes the powerup
        // duration from DataManager.
        skillButton.ActiveAfter(60);
    }

    #region Player Events
    /// <summary>
    /// The player's death stops the AI's fire first and then ends the game with true.
    /// </summary>
    public void OnPlayerDied(Airplane plane)
    {
        if (!AI.IsNull())
        {
            AI.CeaseFire();
        }
        if (gameController)
        {
            gameController.EndGame(true);
        }
    }

    public void OnAIDied(Airplane plane)
    {
        if (gameController)
        {
            gameController.sceneController.OnAIDied();
        }
    }

    public void OnPlayerUpdateHealthPoint(float healthPoint)
    {
        // A new value below what the health slider shows counts as damage: the alert is shown and
        // the combo is reset, while healing passes silently.
        if (healthPoint < healthSlider.value)
        {
            alert.SetActive(true);
            gameController.ResetCombo();
        }
    }
    
    private void OnPlayerUpdateBulletCount(int count)
    {
        upgradeCount = count;
        if (powerUpUpgrade != null)
        {
            powerUpUpgrade.text = upgradeCount.ToString();
        }

        onUpdatePower?.Invoke(upgradeCount);
    }
    
    public void OnPlayerCollectGold(int gold)
    {
        goldCollected += gold;
    }
    #endregion

    /// <summary>
    /// With no player, the method returns before the AI is stopped or gameEnded is set.
    /// </summary>
    public void OnGameFinish()
    {
        if (player.IsNull())
        {
            return;
        }
        player.onKilled -= OnPlayerDied;
        player.onUpdateHealthPoint -= OnPlayerUpdateHealthPoint;
        player.onUpdateBulletCount -= OnPlayerUpdateBulletCount;
        player.onCollectGold -= OnPlayerCollectGold;
        player.CeaseFire();

        if (!AI.IsNull())
        {
            AI.CeaseFire();
            // The AI controller is paused here and resumed in RegeneratePlayer.
            AI.gameObject.GetComponent<AIController>().pause = true;
        }
        
        gameEnded = true;
    }

    /// <summary>
    /// Both planes fly up to y = 7 in one second on the late update, ignoring timeScale; block runs
    /// when the player's tween ends, not the AI's.
    /// </summary>
    public void HidePlayer(System.Action block)
    {
        if (!AI.IsNull())
        {
            AI.transform.DOMoveY(7f, 1f).SetUpdate(UpdateType.Late, true).Restart();
        }
        player.transform.DOMoveY(7f, 1f).SetUpdate(UpdateType.Late, true).OnComplete(() =>
        {
            block();
        }).Restart();
    }

    public float RemainPercentPlayerHP()
    {
        if (player.IsNull())
        {
            return 0;
        }
        // Gives health as a fraction of maximum health, or 0 when there is no player.
        return player.healthPoint / player.maxHealthPoint;
    }

    #region Review Upgrade
    public void UpgradeGun()
    {
        player.UpgradeGun();
    }

    public void BuffHealth()
    {
        player.BuffHealth();
    }

    public void OpenShield()
    {
        player.OpenShield();
    }

    public void UpgradeSuper()
    {
        player.UpgradeSuper();
    }
    #endregion

    /// <summary>
    /// Swaps in another plane, which takes the old plane's position and score while the old one
    /// returns to its pool. Both gameEnded flags are cleared so play resumes. Unlike
    /// GeneratePlayer, this path attaches no event handlers.
    /// </summary>
    public void ChangePlayer(Player newPlayer)
    {
        if (!player.IsNull())
        {
            player.CeaseFire();
            newPlayer.transform.position = player.transform.position;
            newPlayer.score = player.score;
            player.ReturnToPool();
        }

        newPlayer.gameObject.SetActive(true);
        player = newPlayer;
        gameEnded = false;
        gameController.gameEnded = false;
        player.UpdateHealthBar();
        player.Fire();
    }
}
