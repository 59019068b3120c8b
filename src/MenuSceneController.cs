/*
 * Runs the main menu scene. On start it opens the screen stored in
 * PlayerPrefsManager.quickViewScreen, shows the selected player plane as a model under
 * playerPlane, and may show one queued first-run popup. The plane model is rebuilt each time
 * OnPlayerPlaneChanged is dispatched; Awake adds that listener and OnDestroy removes it. Unity IAP
 * results arrive through BuyStarterPack, BuyFail and OnUnhandledIAP, and the last of these passes
 * a product on to the shop buttons cached in Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using I2.Loc;
using DG.Tweening;

public class MenuSceneController : SceneController
{
    public UIController planeShopCanvas;
    public UIController allItemShopCanvas;
    public AllItemShopController allItemShopController;
    public UIController mapCanvas;
    public UIController rankCanvas;
    public UIController endlessPrepareCanvas;
    public UIController starterPackCanvas;
    public UIController pvpMenuCanvas;
    public GameObject starterPackButton;
    public GameObject inviteFacebookButton;
    public Transform playerPlane;

    /// <summary>
    /// Filled once in Awake from allItemShopCanvas, so IAPButtons added under that canvas later are
    /// not included.
    /// </summary>
    private IAPButton[] buttons;

    protected override void Awake()
    {
        base.Awake();
        buttons = allItemShopCanvas.gameObject.GetComponentsInChildren<IAPButton>();
        // Paired with RemoveListener in OnDestroy, so the dispatcher does not call
        // DisplayPlayerPlane on a destroyed controller.
        SingletonObject<EventDispatcher>.Instance.RegisterListener(EventID.OnPlayerPlaneChanged, DisplayPlayerPlane);
    }
    // Use this for initialization
    void Start()
    {
        // The button stays hidden once the starter pack has been bought; ShowPopup reads this
        // active state to decide whether to offer the pack.
        starterPackButton.SetActive(!PlayerPrefsManager.starterPack);
        inviteFacebookButton.SetActive(SingletonObject<RemoteConfigManager>.Instance.inviteFacebook);
        // Opens the remembered screen without animation, so the menu appears already on it.
        QuickGoToScreen(PlayerPrefsManager.quickViewScreen, false);
        DisplayPlayerPlane(null);

        ShowPopup();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        SingletonObject<EventDispatcher>.Instance.RemoveListener(EventID.OnPlayerPlaneChanged, DisplayPlayerPlane);
    }

    /// <summary>
    /// Animated mode uses the canvas's own Show. Otherwise the GameObject is activated and onShow
    /// is invoked directly, so listeners still run without the transition. Enum values with no case
    /// do nothing.
    /// </summary>
    public override void QuickGoToScreen(QuickViewScreen screen, bool animated)
    {
        switch (screen)
        {
            case QuickViewScreen.PlaneShop:
                if (animated)
                    planeShopCanvas.Show();
                else
                {
                    planeShopCanvas.gameObject.SetActive(true);
                    planeShopCanvas.onShow.Invoke();
                }
                break;
            case QuickViewScreen.GoldShop:
                // The tab is selected before the canvas appears, so the shared shop opens on the
                // gold tab. Diamond and energy follow the same order.
                allItemShopController.SelectTab((int)AllItemTab.Gold);
                if (animated)
                    allItemShopCanvas.Show();
                else
                {
                    allItemShopCanvas.gameObject.SetActive(true);
                    allItemShopCanvas.onShow.Invoke();
                }
                break;
            case QuickViewScreen.DiamondShop:
                allItemShopController.SelectTab((int)AllItemTab.Diamond);
                if (animated)
                    allItemShopCanvas.Show();
                else
                {
                    allItemShopCanvas.gameObject.SetActive(true);
                    allItemShopCanvas.onShow.Invoke();
                }
                break;
            case QuickViewScreen.EnergyShop:
                allItemShopController.SelectTab((int)AllItemTab.Energy);
                if (animated)
                    allItemShopCanvas.Show();
                else
                {
                    allItemShopCanvas.gameObject.SetActive(true);
                    allItemShopCanvas.onShow.Invoke();
                }
                break;
            case QuickViewScreen.Rank:
                if (animated)
                    rankCanvas.Show();
                else
                {
                    rankCanvas.gameObject.SetActive(true);
                    rankCanvas.onShow.Invoke();
                }
                break;
            case QuickViewScreen.Map:
                if (animated)
                    mapCanvas.Show();
                else
                {
                    mapCanvas.gameObject.SetActive(true);
                    mapCanvas.onShow.Invoke();
                }
                break;
            case QuickViewScreen.EndlessPrepare:
                if (animated)
                    endlessPrepareCanvas.Show();
                else
                {
                    endlessPrepareCanvas.gameObject.SetActive(true);
                    endlessPrepareCanvas.onShow.Invoke();
                }
                break;
            case QuickViewScreen.PvPMenu:
                if (animated)
                    pvpMenuCanvas.Show();
                else
                {
                    pvpMenuCanvas.gameObject.SetActive(true);
                    pvpMenuCanvas.onShow.Invoke();
                }
                break;
        }
    }

    /// <summary>
    /// Marks the pack as bought first, so both the button and the ShowPopup offer stay off
    /// afterwards.
    /// </summary>
    public void BuyStarterPack(Product product)
    {
        PlayerPrefsManager.starterPack = true;
        starterPackButton.SetActive(false);

        // Keeps plane 1's current level and unlocked skill and only changes its state to
        // Available.
        PlaneSpec p = PlayerPrefsManager.playerPlaneDataList[1];
        PlayerPrefsManager.UpdatePlayerPlane(1, p.currentLevel, PlaneSpec.PlayerPlaneState.Available, p.unlockSkill);

        PlayerPrefsManager.AddMoney(GameCurrencyType.Gold, 10000, 1);
        PlayerPrefsManager.AddMoney(GameCurrencyType.Energy, 20, 1);

        starterPackCanvas.Hide();
    }

    /// <summary>
    /// A user cancel or unavailable purchasing shows nothing. Unknown gets its own message, and
    /// every other reason falls to the general error popup.
    /// </summary>
    public void BuyFail(Product Product, PurchaseFailureReason fail)
    {
        switch (fail)
        {
            case PurchaseFailureReason.UserCancelled:
                break;
            case PurchaseFailureReason.PurchasingUnavailable:
                break;
            case PurchaseFailureReason.Unknown:
                InfoPopup popup1 = Instantiate(SingletonScriptableObject<DataManager>.Instance.infoPopupPrefab);
                popup1.Show(string.Empty, ScriptLocalization.purchase_fail_unknow, null, null, null, false);
                break;
            default:
                InfoPopup popup2 = Instantiate(SingletonScriptableObject<DataManager>.Instance.infoPopupPrefab);
                popup2.Show(string.Empty, ScriptLocalization.general_error, null, null, null, false);
                break;
        }
    }

    protected override void OnPhysicalBackClicked()
    {
        base.OnPhysicalBackClicked();

        // The confirm callback ends the process directly; with no cancel action given, the popup
        // offers only the yes action.
        InfoPopup popup = Instantiate(SingletonScriptableObject<DataManager>.Instance.infoPopupPrefab);
        popup.Show(string.Empty, ScriptLocalization.quit_confirm,
            () =>
            {
                System.Diagnostics.Process.GetCurrentProcess().Kill();
            }, ScriptLocalization.yes.ToUpper(), null, false);
    }

    public void Rate()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.telvezo.war");
    }

    /// <summary>
    /// Passes a product to every cached shop button whose productId matches its definition id, so
    /// that button's completion handler grants it. If several buttons share the id, each one is
    /// invoked.
    /// </summary>
    public void OnUnhandledIAP(Product p)
    {
        foreach (var button in buttons)
        {
            if (button.productId == p.definition.id)
            {
                button.onPurchaseComplete.Invoke(p);
            }
        }
    }

    /// <summary>
    /// The parameter is ignored, so Start can call this with null. Each call rebuilds the model
    /// from PlayerPrefsManager.selectedAirplane.
    /// </summary>
    void DisplayPlayerPlane(object param)
    {
        // Removes the previous model so only one plane stays under playerPlane. Destroy is
        // deferred until the end of the frame.
        foreach (Transform child in playerPlane.transform)
        {
            //child is your child transform
            Destroy(child.gameObject);
        }

        var playerModel = Instantiate(SingletonScriptableObject<DataManager>.Instance.playerPlanes[PlayerPrefsManager.selectedAirplane].planePrefab);
        var playerMesh = playerModel.GetComponentInChildren<MeshRenderer>();
        if (playerMesh != null)
        {
            // Moving the mesh to the "UI" sorting layer at order 1 makes the 3D model draw
            // together with the menu's UI.
            playerMesh.sortingLayerName = "UI";
            playerMesh.sortingOrder = 1;
        }
        // Passing false keeps the prefab's local transform relative to the new parent; the
        // position is then zeroed to centre it.
        playerModel.transform.SetParent(playerPlane, false);
        playerModel.transform.localPosition = Vector3.zero;
        if (playerModel.animator != null)
        {
            playerModel.animator.SetBool("present", true);
        }
    }

    /// <summary>
    /// Shows at most one first-run popup per call, walking Session.Instance.popups in order through
    /// currentPopupIndex.
    /// </summary>
    void ShowPopup()
    {
        if (Session.Instance.currentPopupIndex >= Session.Instance.popups.Length)
            return;

        // Until the tutorial step reaches END, the index does not advance, so the first queued
        // popup waits for the tutorial to finish.
        if (PlayerPrefs.GetInt("check_Step_tutorial") != (int)Tutorial.END)
            return;

        FirstPresent present = Session.Instance.popups[Session.Instance.currentPopupIndex];
        switch (present)
        {
            case FirstPresent.StarterPack:
                // If the pack was already bought, its button is hidden and this entry is used up
                // without showing anything.
                if (starterPackButton.activeSelf)
                    starterPackCanvas.Show();
                break;
            default:
                break;
        }

        // The index advances whether or not a popup was shown, so each entry is offered only once
        // per session.
        Session.Instance.currentPopupIndex++;
    }

    public void ChooseEndlessMode()
    {
        LoadScene("PvP");
    }

    public void ShowLeaderboardUI()
    {
        LeaderboardManager.Instance.ShowLeaderboardUI();
    }
}
