/*
 * Drives the main play scene. On wake it gives the shared GameController the power-up table and a
 * reference to itself, then starts one of two play tracks; on Start it tells the player controller
 * to begin. The game controller calls back into UpdateCombo, which refreshes the combo label,
 * animation and praise banner and tracks the highest combo. Leaving the scene restores normal
 * time, switches to one of two menu tracks and saves the best combo for the daily quest. It also
 * pauses play when the app is backgrounded or the back key is pressed, and can open the item shop
 * on a chosen tab.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MainPlaySceneController : SceneController, IGameController
{
    public GameController gameController;
    public WeightedPowerUp powerUps;
    public UIController praiseText;
    public Animator comboAnim;
    public Text comboText;

    public UIController allItemShopCanvas;
    public AllItemShopController allItemShopController;

    private int maxCombo;

    /// <summary>
    /// StartGame, FinishGame, PauseGame and OnAIDied have empty bodies here, so calling them does
    /// nothing unless a subclass overrides them.
    /// </summary>
    public virtual void StartGame()
    {
    }

    public virtual void FinishGame(bool canRevive)
    {
    }

    public virtual void PauseGame()
    {
    }

    public virtual void UpdateCombo()
    {
        int newCombo = this.gameController.combo;
        if (this.comboText != null)
        {
            this.comboText.text = String.Concat("x", newCombo);
        }

        if (this.comboAnim != null)
        {
            this.comboAnim.gameObject.SetActive(newCombo > 0);
            // The trigger fires at each multiple of 10, so 10, 20, 30 and 40 all animate. At 0 the
            // animator object is hidden instead.
            if (newCombo > 0 && (newCombo % 10 == 0))
            {
                this.comboAnim.SetTrigger("activate");
            }
        }

        if (this.praiseText != null)
        {
            // The first matching branch wins: 100 and 150 show AWESOME and 50 shows FANTASTIC,
            // while 40 or 120 show no praise at all.
            if (newCombo >= 100 && newCombo % 50 == 0)
            {
                this.praiseText.gameObject.GetComponentInChildren<Text>().text = "AWESOME";
                this.praiseText.Show();
            }
            else if (newCombo == 50)
            {
                this.praiseText.gameObject.GetComponentInChildren<Text>().text = "FANTASTIC";
                this.praiseText.Show();
            }
            else if (newCombo == 30)
            {
                this.praiseText.gameObject.GetComponentInChildren<Text>().text = "WONDERFUL";
                this.praiseText.Show();
            }
            else if (newCombo == 20)
            {
                this.praiseText.gameObject.GetComponentInChildren<Text>().text = "GREAT";
                this.praiseText.Show();
            }
            else if (newCombo == 10)
            {
                this.praiseText.gameObject.GetComponentInChildren<Text>().text = "GOOD";
                this.praiseText.Show();
            }
        }


        this.maxCombo = Mathf.Max(this.maxCombo, newCombo);
    }

    public virtual void OnAIDied()
    {
    }

    protected override void Awake()
    {
        base.Awake();
        this.gameController.powerUps = this.powerUps;
        // Integer Range excludes the upper bound, so soundIndex is 0 or 1 and selects PlayMusic1
        // or the enum value after it.
        int soundIndex = UnityEngine.Random.Range(0, 2);
        SoundManager.instance.PlayMusic(SingletonScriptableObject<DataManager>.Instance.defaultSounds[SoundType.PlayMusic1 + soundIndex], true);
        this.gameController.sceneController = this;
    }

    protected virtual void Start()
    {
        this.gameController.playerController.StartGame();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        // timeScale is global, so resetting it stops a paused value from carrying into the next
        // scene.
        Time.timeScale = 1.0f;
        int soundIndex = UnityEngine.Random.Range(0, 2);
        SoundManager.instance.PlayMusic(SingletonScriptableObject<DataManager>.Instance.defaultSounds[SoundType.MenuMusic1 + soundIndex], true);
        // Keeps the larger of the stored daily value and this session's maximum, so a weaker run
        // never lowers it.
        PlayerPrefsManager.SetIntValue(DailyQuestCounter.DailyMaxCombo.ToString(), Mathf.Max(PlayerPrefsManager.GetIntValue(DailyQuestCounter.DailyMaxCombo.ToString(), 0), this.maxCombo));
    }

    private void OnApplicationPause(bool pause)
    {
        // Once the game has ended, backgrounding the app does not call PauseGame.
        if (pause && !this.gameController.gameEnded)
        {
            PauseGame();
        }
    }

    protected override void OnPhysicalBackClicked()
    {
        base.OnPhysicalBackClicked();
        OnApplicationPause(true);
    }

    public override void QuickGoToScreen(QuickViewScreen screen, bool animated)
    {
        switch (screen)
        {
            case QuickViewScreen.GoldShop:
                if (animated)
                    allItemShopCanvas.Show();
                else
                {
                    allItemShopCanvas.gameObject.SetActive(true);
                    allItemShopCanvas.onShow.Invoke();
                }
                allItemShopController.SelectTab((int)AllItemTab.Gold);
                break;

            case QuickViewScreen.DiamondShop:
                if (animated)
                    allItemShopCanvas.Show();
                else
                {
                    allItemShopCanvas.gameObject.SetActive(true);
                    allItemShopCanvas.onShow.Invoke();
                }
                allItemShopController.SelectTab((int)AllItemTab.Diamond);
                break;

            case QuickViewScreen.EnergyShop:
                if (animated)
                    allItemShopCanvas.Show();
                else
                {
                    allItemShopCanvas.gameObject.SetActive(true);
                    allItemShopCanvas.onShow.Invoke();
                }
                allItemShopController.SelectTab((int)AllItemTab.Energy);
                break;

            default:
                base.QuickGoToScreen(screen, animated);
                break;
        }
    }
}
