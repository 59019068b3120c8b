 /*
  * Drives the stage detail panel shown before play. UpdateViewWithLevel must run first: it clears
  * boost choices through Reset, stores the player's record and the stage data, and preselects the
  * hardest unlocked difficulty, which SelectDiff then renders. TogglePreItem adds or removes boost
  * items, writing their values to PlayerPrefsManager and keeping a running gold price. Play checks
  * gold for that price and then energy, and only when both pass does it record the stage, take the
  * currencies and run the play callback.
  */
 using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class LevelPanel : MonoBehaviour
{

    public SceneController sceneController;
    
    public GameObject starGot;
    public GameObject starNot;
    
    public Text description;

    public Text level;
    
    public MyButton firstReward;

    public Toggle star1;
    public Toggle star2;
    public Toggle star3;
    public GameItem easyButton;
    public GameItem normalButton;
    public GameItem hardButton;

    public GameObject diffInfo;

    public Button playButton;
    
    public MyButton preItemPriceButton;
    public GameItem supportPreItem;
    public GameItem ammoPreItem;
    public GameItem healthPreItem;
    public GameItem skillPreItem;
    public Text preItemDes;
    private PlayerLevelData playerLevelData;
    private StageData levelData;
    private int selectedIndex;

    private int _preItemPrice;
    /// <summary>
    /// Setting the price also refreshes the button label and turns it red when current gold is
    /// below the price, so every change to the total updates the view.
    /// </summary>
    private int preItemPrice
    {
        get { return _preItemPrice;}
        set
        {
            _preItemPrice = value;
            preItemPriceButton.mainText.text = _preItemPrice.ToFullNumberString();
            int gold = PlayerPrefsManager.GetMoneyWithType(GameCurrencyType.Gold);
            if (gold < _preItemPrice)
            {
                preItemPriceButton.mainText.color = Color.red;
            }
            else
            {
                preItemPriceButton.mainText.color = new Color(1f, 0.7f, 0f);
            }
        }
    }

    private System.Action playBlock;
    private System.Action buyBlock;

    public void UpdateViewWithLevel(PlayerLevelData aPlayerLevelData, StageData aLevelData, int index, System.Action playAction, System.Action buyAction)
    {
        // Reset runs first so boosts toggled for a previously shown stage are neither charged nor
        // applied here.
        Reset();

        this.playBlock = playAction;
        this.buyBlock = buyAction;
        
        playerLevelData = aPlayerLevelData;
        levelData = aLevelData;
        // index arrives 1-based for the title; selectedIndex keeps the 0-based stage index used by
        // PlayerPrefsManager.
        selectedIndex = index - 1;

        level.text = ScriptLocalization.stage.ToUpper() + " " + index;


        
        // Stars earned unlock difficulties, so the hardest unlocked one is preselected: 0 stars
        // gives easy (0), 1 gives normal (1), 2 or 3 give hard (2).
        int diff = Mathf.Min(aPlayerLevelData.star, 2);
        SelectDiff(diff);

        playButton.interactable = true;

        star1.isOn = false;
        star2.isOn = false;
        star3.isOn = false;

        // The three toggles show stars cumulatively: 2 stars turns on star1 and star2.
        if (aPlayerLevelData.star > 0)
        {
            star1.isOn = true;
        }
        if (aPlayerLevelData.star > 1)
        {
            star2.isOn = true;
        }
        if (aPlayerLevelData.star > 2)
        {
            star3.isOn = true;
        }
    }


    public void SelectDiff(int diff)
    {
        // A difficulty needs at least that many stars: with 1 star, choosing hard (2) only shows
        // the info object and leaves the current selection as it was.
        if (diff > playerLevelData.star)
        {
            diffInfo.SetActive(true);
            return;
        }

        PlayerPrefsManager.selectedLevelDifficulty = Mathf.Min(diff, 2);

        description.text = levelData.diffs[diff].mission.Description();

        // starGot shows when this difficulty was already cleared, e.g. 2 stars covers easy and
        // normal; starNot is always its opposite.
        starGot.SetActive(playerLevelData.star > diff);
        starNot.SetActive(!starGot.activeSelf);

        firstReward.mainText.text = levelData.diffs[diff].firstReward.value.ToFullNumberString();
        firstReward.leftImage.sprite =
            DataManager.Instance.currencySprites[levelData.diffs[diff].firstReward.type];

        easyButton.isSelected = false;
        normalButton.isSelected = false;
        hardButton.isSelected = false;
        switch (diff)
        {
            case 0:
            default:
                easyButton.isSelected = true;
                break;
            case 1:
                normalButton.isSelected = true;
                break;
            case 2:
                hardButton.isSelected = true;
                break;
        }
    }

    public void TogglePreItem(PreItem item)
    {
        GameItem gameItem = null;
        switch (item.type)
        {
            case PreItemType.Support:
                gameItem = supportPreItem;
                break;
            case PreItemType.Damange:
                gameItem = ammoPreItem;
                break;
            case PreItemType.Health:
                gameItem = healthPreItem;
                break;
            case PreItemType.Skill:
                gameItem = skillPreItem;
                break;
        }
        // Each call flips the item: a selected item applies item.value and adds its price, a
        // deselected one applies 0 and subtracts it, so toggling an item priced 100 twice returns
        // the total to its earlier value.
        gameItem.isSelected = !gameItem.isSelected;
        
        float appliedValue = gameItem.isSelected ? item.value : 0;
        switch (item.type)
        {
            case PreItemType.Support:
                PlayerPrefsManager.appliedPreItemSupport = appliedValue;
                break;
            case PreItemType.Damange:
                PlayerPrefsManager.appliedPreItemAmmo = appliedValue;
                break;
            case PreItemType.Health:
                PlayerPrefsManager.appliedPreItemHealth = appliedValue;
                break;
            case PreItemType.Skill:
                PlayerPrefsManager.appliedPreItemSkill = appliedValue;
                break;
        }

        preItemPrice += gameItem.isSelected ? item.price.value : - item.price.value;
        this.preItemDes.text = item.Description();
        preItemDes.gameObject.SetActive(true);
    }
    
    public void Play()
    {
        // Gold for the selected boosts is checked first and energy only inside its callback, so
        // the energy check and every charge happen only after the gold check passes.
        PlayerWallet.RequestBalance(GameCurrencyType.Gold, preItemPrice, sceneController, isAllowed =>
        {
            if (!isAllowed)
                return;
            
        PlayerWallet.RequestBalance(GameCurrencyType.Energy, DataManager.Instance.energyCostNormal, sceneController, isAllAllowed =>
        {
            if (!isAllAllowed) return;
            
            PlayerPrefsManager.selectedLevel = selectedIndex;
            PlayerPrefsManager.viewedLevel = selectedIndex;
            
            // No gold is taken or logged when no boosts are selected.
            if (preItemPrice > 0)
            {
                PlayerPrefsManager.AddMoney(GameCurrencyType.Gold, preItemPrice, -1);
                GameAnalytics.Instance.LogSpentVirtualCurrency("buy_pre_item",
                    GameCurrencyType.Gold.ToString(), preItemPrice);
            }
            PlayerPrefsManager.AddMoney(GameCurrencyType.Energy, DataManager.Instance.energyCostNormal, -1);
            
            // The play callback given to UpdateViewWithLevel runs only after both currencies are
            // taken.
            playBlock();
            
        });
        });
        
        
        

    }

    public void Reset()
    {
        // Applied boost values live in PlayerPrefsManager, so they are cleared there as well as in
        // the toggles.
        PlayerPrefsManager.appliedPreItemSupport = 0;
        PlayerPrefsManager.appliedPreItemAmmo = 0;
        PlayerPrefsManager.appliedPreItemHealth = 0;
        PlayerPrefsManager.appliedPreItemSkill = 0;

        preItemPrice = 0;
        supportPreItem.isSelected = false;
        ammoPreItem.isSelected = false;
        healthPreItem.isSelected = false;
        skillPreItem.isSelected = false;
        
        preItemDes.gameObject.SetActive(false);
    }
}
