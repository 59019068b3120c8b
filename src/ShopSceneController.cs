/*
 * Drives a plane shop screen. OnView builds one clickable item per plane from DataManager's plane
 * list, marks each as locked or available from the saved plane states, and shows the last viewed
 * plane. ViewItem moves the highlight and calls DisplayAirplane, which spawns a preview plane
 * under thumbnail and fills the stat, price, upgrade and skill widgets. UnlockItem, UpgradePlane
 * and UnlockSkill ask PlayerWallet whether the price can be paid, and only inside that callback do
 * they spend money, save the new plane state and redraw. All of them share currentIndex and
 * itemObjects, so OnView must run before the other calls.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShopSceneController : MonoBehaviour
{
    public SceneController sceneController;
    public Transform thumbnail;
    public Text levelText;
    public Text nameText;
    public Text healthText;
    public Text mainGunText;
    public Text subGunText;
    public Text skillText;
    public Text upgradeHealthText;
    public Text upgradeMainGunText;
    public Text upgradeSubGunText;
    public Text upgradeSkillText;
    public Text medal1Text;
    public Text medal2Text;
    public Text medal3Text;
    public GameObject[] upgradeItems;
    public MyButton buyButton;
    public Button selectButton;
    public GameObject selectedImage;
    public MyButton upgradeButton;
    public Button tryoutButton;
    public GameObject upgradeEffect;
    public UpgradeCheck upgradeCheck;

    public MyButton skillPriceButton;
    public MyButton skillUnavailable;
    public Image skillImage;
    public Text skillDescriptionText;

    public GameItem itemPrefab;
    public GameObject itemContainer;

    /// <summary>
    /// Index of the shown plane, used for itemObjects, DataManager.Instance.playerPlanes and
    /// PlayerPrefsManager.playerPlaneDataList alike; the three line up because items are created in
    /// plane order.
    /// </summary>
    int currentIndex;
    /// <summary>
    /// One item per plane in plane order; OnView and OnUnview replace it with a new list.
    /// </summary>
    List<GameItem> itemObjects = new List<GameItem>();

    public void OnView()
    {
        // Old items are destroyed first so that repeated views do not stack duplicate items.
        foreach (Transform child in itemContainer.transform)
            Destroy(child.gameObject);
        itemObjects = new List<GameItem>();
        PlayerPlane[] planeDatas = DataManager.Instance.playerPlanes;
        for (int i = 0; i < planeDatas.Length; i++)
        {
            SetUpItem(i);
        }

        // Starts on the saved viewed plane; TryOut stores this value before loading its scene, so
        // the next OnView opens on that plane.
        currentIndex = PlayerPrefsManager.viewedPlane;

        // Indexes the saved plane list by item index, so that list needs at least as many entries
        // as there are planes.
        for (int i = 0; i < itemObjects.Count; i++)
        {
            var itemObject = itemObjects[i];
            var planeSpec = PlayerPrefsManager.playerPlaneDataList[i];
            switch (planeSpec.state)
            {
                case PlaneSpec.PlayerPlaneState.Available:
                    itemObject.isUnavailable = false;
                    break;
                default:
                    itemObject.isUnavailable = true;
                    break;
            }
        }
        // currentIndex already equals the index passed here, so ViewItem clears and then sets the
        // highlight on the same item.
        ViewItem(currentIndex);
    }

    public void OnUnview()
    {
        // Indexes itemObjects, so OnView must have run first with at least one plane.
        var currentItem = itemObjects[currentIndex];
        currentItem.isHighlight = false;

        foreach (Transform child in itemContainer.transform)
            Destroy(child.gameObject);
        itemObjects = new List<GameItem>();
        foreach (Transform child in thumbnail)
            Destroy(child.gameObject);
    }

    /// <summary>
    /// Pauses or resumes firing on the preview plane; it does nothing when there is no preview or
    /// the preview is inactive in the hierarchy.
    /// </summary>
    public void OnVisionChange(bool isInvisible)
    {
        var player = thumbnail.GetComponentInChildren<Player>();
        if (player == null)
            return;
        if (player.gameObject.activeInHierarchy == false)
            return;
        if (isInvisible)
            player.CeaseFire();
        else
            player.Fire();
    }

    /// <summary>
    /// Builds the item for one plane: its thumbnail, its locked state from the saved spec, and a
    /// selected mark if it is the saved selected plane.
    /// </summary>
    void SetUpItem(int index)
    {
        PlayerPlane[] planeDatas = DataManager.Instance.playerPlanes;

        var newItem = Instantiate<GameItem>(itemPrefab);
        newItem.itemImage.sprite = planeDatas[index].thumb;

        var planeSpec = PlayerPrefsManager.playerPlaneDataList[index];
        switch (planeSpec.state)
        {
            case PlaneSpec.PlayerPlaneState.Available:
                newItem.isUnavailable = false;
                break;
            default:
                newItem.isUnavailable = true;
                break;
        }

        newItem.isSelected = index == PlayerPrefsManager.selectedAirplane;

        // The lambda captures the parameter index, which is a separate variable for each call, so
        // each button views its own plane.
        newItem.GetComponent<Button>().onClick.AddListener(delegate { ViewItem(index); });
        newItem.transform.SetParent(itemContainer.transform, false);
        itemObjects.Add(newItem);
    }

    void ViewItem(int index)
    {
        // The guard checks currentIndex, not index; an out-of-range currentIndex, such as a saved
        // viewedPlane past the plane count, makes the call do nothing.
        if (currentIndex >= itemObjects.Count)
            return;

        var unhighlightItem = itemObjects[currentIndex];
        var highlightItem = itemObjects[index];

        unhighlightItem.isHighlight = false;
        highlightItem.isHighlight = true;

        currentIndex = index;

        // Hides the upgrade effect left over from an earlier upgrade or skill unlock when the
        // player switches planes.
        upgradeEffect.SetActive(false);

        DisplayAirplane();
    }

    public void SelectItem()
    {
        // Uses the item at the saved selected index, so that index must be a valid item; the
        // select button this serves is shown only for available planes.
        if (PlayerPrefsManager.selectedAirplane == currentIndex)
            return;
        var oldSelectedItem = itemObjects[PlayerPrefsManager.selectedAirplane];
        var newSelectedItem = itemObjects[currentIndex];

        oldSelectedItem.isSelected = false;
        newSelectedItem.isSelected = true;

        PlayerPrefsManager.selectedAirplane = currentIndex;

        // Same button states as the selected branch of DisplayAirplane, applied without a full
        // redraw.
        selectedImage.SetActive(true);
        selectButton.gameObject.SetActive(false);
        buyButton.gameObject.SetActive(false);
    }

    public void UnlockItem()
    {
        var planeData = DataManager.Instance.playerPlanes[currentIndex];
        // The buy price of a plane is the price of its first level.
        var planeLevelData = planeData.levels[0];
        PlayerWallet.RequestBalance(planeLevelData.price.type, planeLevelData.price.value, sceneController, (bool isAllowed) =>
        {
            if (isAllowed)
            {
                PlayerPrefsManager.AddMoney(planeLevelData.price, -1);
                GameAnalytics.Instance.LogSpentVirtualCurrency("buy_plane", planeLevelData.price.type.ToString(), planeLevelData.price.value);
                // With no saved spec for this index, a new one starts at level 0 with the skill
                // locked; otherwise the level and skill flag are kept and only the state becomes
                // Available.
                if (currentIndex >= PlayerPrefsManager.playerPlaneDataList.Count)
                    PlayerPrefsManager.UpdatePlayerPlane(currentIndex, 0, PlaneSpec.PlayerPlaneState.Available, false);
                else
                {
                    var planeSpec = PlayerPrefsManager.playerPlaneDataList[currentIndex];
                    PlayerPrefsManager.UpdatePlayerPlane(currentIndex, planeSpec.currentLevel, PlaneSpec.PlayerPlaneState.Available, planeSpec.unlockSkill);
                }
                var selectedItem = itemObjects[currentIndex];
                selectedItem.isUnavailable = false;
                // Viewing the same index again redraws the panel, so the buy button gives way to
                // the select button.
                ViewItem(currentIndex);
            }
        });
    }

    void DisplayAirplane()
    {
        // Nothing is drawn for an index past the item list.
        if (currentIndex >= itemObjects.Count)
            return;

        foreach (Transform child in thumbnail)
            Destroy(child.gameObject);

        Player newPlayer = Instantiate(
            DataManager.Instance.playerPlanes[currentIndex].planePrefab);
        newPlayer.transform.SetParent(thumbnail, false);
        nameText.text = newPlayer.name.ToUpper();

        PlayerPlane planeData = DataManager.Instance.playerPlanes[currentIndex];
        var planeSpec = PlayerPrefsManager.playerPlaneDataList[currentIndex];
        int currentLevel = planeSpec.currentLevel;
        // currentLevel is zero-based and is used directly as an index into levels.
        PlaneLevel displayedPlaneLevel = planeData.levels[currentLevel];
        healthText.text = Mathf.FloorToInt(displayedPlaneLevel.healthPoint).ToString();
        mainGunText.text = Mathf.FloorToInt(displayedPlaneLevel.attackPoint).ToString();
        subGunText.text = Mathf.FloorToInt(displayedPlaneLevel.bulletCount).ToString();
        skillText.text = displayedPlaneLevel.bonusPoint + "%";
        skillImage.sprite = planeData.skillSprite;
        skillDescriptionText.text = planeData.skillDescription;
        skillPriceButton.mainText.text = planeData.skillPrice.value.ToFullNumberString();
        skillPriceButton.leftImage.sprite = DataManager.Instance.currencySprites[planeData.skillPrice.type];
        // skillActiveLevel is zero-based but shown one higher. For example, a value of 4 shows
        // "Lv5" until currentLevel reaches 4; from then on the price button appears only while the
        // skill is still locked.
        if (planeSpec.currentLevel < planeData.skillActiveLevel)
        {
            skillUnavailable.mainText.text = string.Format("Lv{0}", planeData.skillActiveLevel + 1);
            skillUnavailable.gameObject.SetActive(true);
            skillPriceButton.gameObject.SetActive(false);
        }
        else
        {
            skillUnavailable.gameObject.SetActive(false);
            skillPriceButton.gameObject.SetActive(planeSpec.unlockSkill == false);
        }

        var buyPriceData = planeData.levels[0];
        buyButton.mainText.text = buyPriceData.price.value.ToShortNumberString();
        buyButton.leftImage.sprite = DataManager.Instance.currencySprites[buyPriceData.price.type];

        // An upgrade preview appears only below the last level. With 5 levels, levels 0 to 3
        // preview the stats of level+1, and level 4 shows MAX.
        if (currentLevel < planeData.levels.Length - 1)
        {
            switch (planeSpec.state)
            {
                case PlaneSpec.PlayerPlaneState.Available:
                    int nextLevel = currentLevel + 1;
                    PlaneLevel upgradePlaneLevel = planeData.levels[nextLevel];
                    {
                        upgradeHealthText.text = Mathf.FloorToInt(upgradePlaneLevel.healthPoint).ToString();
                        upgradeMainGunText.text = Mathf.FloorToInt(upgradePlaneLevel.attackPoint).ToString();
                        upgradeSubGunText.text = Mathf.FloorToInt(upgradePlaneLevel.bulletCount).ToString();
                        upgradeSkillText.text = upgradePlaneLevel.bonusPoint + "%";
                        foreach (var item in upgradeItems)
                            item.SetActive(true);
                        upgradeButton.mainText.text = upgradePlaneLevel.price.value.ToShortNumberString();
                        upgradeButton.leftImage.sprite = DataManager.Instance.currencySprites[upgradePlaneLevel.price.type];
                        tryoutButton.gameObject.SetActive(false);
                    }
                    break;
                // Locked planes hide the next-level stats and upgrade widgets and offer a tryout
                // instead.
                default:
                    upgradeHealthText.text = "?";
                    upgradeMainGunText.text = "?";
                    upgradeSubGunText.text = "?";
                    upgradeSkillText.text = "?";
                    foreach (var item in upgradeItems)
                        item.SetActive(false);
                    tryoutButton.gameObject.SetActive(true);
                    break;
            }

            // Shown one-based, so currentLevel 0 reads "LV. 1".
            levelText.text = "LV. " + (planeSpec.currentLevel + 1);
        }
        else
        {
            foreach (var item in upgradeItems)
                item.SetActive(false);

            upgradeHealthText.text = "MAX";
            upgradeMainGunText.text = "MAX";
            upgradeSubGunText.text = "MAX";
            upgradeSkillText.text = "MAX";
            levelText.text = "LV. MAX";
            tryoutButton.gameObject.SetActive(false);
        }

        switch (planeSpec.state)
        {
            case PlaneSpec.PlayerPlaneState.Available:
                buyButton.gameObject.SetActive(false);
                selectButton.gameObject.SetActive(true);
                break;
            default:
                buyButton.gameObject.SetActive(true);
                selectButton.gameObject.SetActive(false);
                break;
        }

        // Runs after the state switch, so the selected plane hides both buy and select, whatever
        // its state.
        if (currentIndex == PlayerPrefsManager.selectedAirplane)
        {
            selectedImage.SetActive(true);
            selectButton.gameObject.SetActive(false);
            buyButton.gameObject.SetActive(false);
        }
        else
        {
            selectedImage.SetActive(false);
        }

        newPlayer.SetUpPlayer(planeData, planeSpec, 0);
        newPlayer.skillActiveLevel = planeData.skillActiveLevel;

        upgradeCheck.CheckPlane(currentIndex);
    }

    public void UpgradePlane()
    {
        PlayerPlane planeData = DataManager.Instance.playerPlanes[currentIndex];
        var planeSpec = PlayerPrefsManager.playerPlaneDataList[currentIndex];
        // Nothing is done at the last level, since there is no next level to pay for.
        if (planeSpec.currentLevel >= planeData.levels.Length - 1)
            return;

        // An upgrade costs the price of the next level.
        PlaneLevel planeLevel = planeData.levels[planeSpec.currentLevel + 1];
        PlayerWallet.RequestBalance(planeLevel.price.type, planeLevel.price.value, sceneController, (bool isAllowed) =>
        {
            if (isAllowed == false)
                return;

            upgradeEffect.SetActive(true);

            // Saves the level one above the one read before the wallet request, keeping the skill
            // flag.
            PlayerPrefsManager.UpdatePlayerPlane(currentIndex, planeSpec.currentLevel + 1,
                PlaneSpec.PlayerPlaneState.Available, planeSpec.unlockSkill);
            PlayerPrefsManager.AddMoney(planeLevel.price, -1);
            GameAnalytics.Instance.LogSpentVirtualCurrency("upgrade_plane", planeLevel.price.type.ToString(), planeLevel.price.value);
            // The panel is redrawn before the animators are triggered, so the animated texts
            // already show the new values.
            DisplayAirplane();

            // Counts toward the MaxUpgrade achievement when planeSpec.currentLevel is at least the
            // second-to-last index, for example 3 when there are five levels (0 to 4).
            if (planeSpec.currentLevel >= planeData.levels.Length - 2)
                PlayerPrefsManager.AddIntValue(AchievementCounter.MaxUpgrade.ToString(), 1, 1);

            // Each stat text must carry an Animator that has an "upgrade" trigger.
            healthText.gameObject.GetComponent<Animator>().SetTrigger("upgrade");
            mainGunText.gameObject.GetComponent<Animator>().SetTrigger("upgrade");
            subGunText.gameObject.GetComponent<Animator>().SetTrigger("upgrade");
            skillText.gameObject.GetComponent<Animator>().SetTrigger("upgrade");
        });
    }

    public void TryOut()
    {
        PlayerPrefsManager.viewedPlane = currentIndex;
        sceneController.LoadScene("TryOut");
    }

    public void UnlockSkill()
    {
        PlayerPlane planeData = DataManager.Instance.playerPlanes[currentIndex];
        var planeSpec = PlayerPrefsManager.playerPlaneDataList[currentIndex];
        // The level and state are kept; only the skill flag is saved as true once skillPrice is
        // paid.
        PlayerWallet.RequestBalance(planeData.skillPrice.type, planeData.skillPrice.value, sceneController, (bool isAllowed) =>
        {
            if (isAllowed == false)
                return;

            PlayerPrefsManager.AddMoney(planeData.skillPrice, -1);
            GameAnalytics.Instance.LogSpentVirtualCurrency("unlock_skill", planeData.skillPrice.type.ToString(), planeData.skillPrice.value);
            PlayerPrefsManager.UpdatePlayerPlane(currentIndex, planeSpec.currentLevel,
                planeSpec.state, true);

            skillPriceButton.gameObject.SetActive(false);
            upgradeEffect.SetActive(true);

            DisplayAirplane();
        });
    }
}
