/*
 * Drives one pre-match item slot of type Damange, Health or Skill. It shows the owned stock,
 * switches between buy, stock and select buttons, and writes the value the next match applies.
 * While enabled it listens to the stock-change event for its type, and each enable clears the
 * applied value back to 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class PreItemController : MonoBehaviour
{
    public PreItem item;
    public Image itemImage;
    public Button buyButton;
    public Button stockButton;
    public Button selectButton;

    int total;

    /// <summary>
    /// The listener is chosen by item.type and must match the one OnDisable removes. Types outside
    /// the three cases get no listener.
    /// </summary>
    void OnEnable()
    {
        itemImage.sprite = SingletonScriptableObject<DataManager>.Instance.preitemSprites[item.type];
        switch (item.type)
        {
            case PreItemType.Damange:
                SingletonObject<EventDispatcher>.Instance.RegisterListener(EventID.OnPlayerPreItemAmmoChanged, UpdateView);
                break;
            case PreItemType.Health:
                SingletonObject<EventDispatcher>.Instance.RegisterListener(EventID.OnPlayerPreItemHealthChanged, UpdateView);
                break;
            case PreItemType.Skill:
                SingletonObject<EventDispatcher>.Instance.RegisterListener(EventID.OnPlayerPreItemSkillChanged, UpdateView);
                break;
        }
        UpdateView();
        // Every enable starts the slot unselected, with the applied value reset to 0.
        SelectItem(false);
        UpdateButton(false);
    }


    void OnDisable()
    {
        switch (item.type)
        {
            case PreItemType.Damange:
                SingletonObject<EventDispatcher>.Instance.RemoveListener(EventID.OnPlayerPreItemAmmoChanged, UpdateView);
                break;
            case PreItemType.Health:
                SingletonObject<EventDispatcher>.Instance.RemoveListener(EventID.OnPlayerPreItemHealthChanged, UpdateView);
                break;
            case PreItemType.Skill:
                SingletonObject<EventDispatcher>.Instance.RemoveListener(EventID.OnPlayerPreItemSkillChanged, UpdateView);
                break;
        }
    }

    /// <summary>
    /// Caches the stock count in total, which UpdateButton uses. For a type outside the three
    /// cases, total keeps its previous value.
    /// </summary>
    void UpdateView(object param = null)
    {
        switch (item.type)
        {
            case PreItemType.Damange:
                total = PlayerPrefsManager.playerPreItemAmmo;
                break;
            case PreItemType.Health:
                total = PlayerPrefsManager.playerPreItemHealth;
                break;
            case PreItemType.Skill:
                total = PlayerPrefsManager.playerPreItemSkill;
                break;
        }
        stockButton.GetComponentInChildren<Text>(true).text = total.ToString();
        UpdateButton(false);
    }

    /// <summary>
    /// A selected slot shows only the select button. An unselected slot shows the stock button when
    /// total is above 0 and the buy button otherwise, for example stock 0 shows buy.
    /// </summary>
    public void UpdateButton(bool selected)
    {
        if(selected)
        {
            selectButton.gameObject.SetActive(true);
            stockButton.gameObject.SetActive(false);
            buyButton.gameObject.SetActive(false);
        }
        else
        {
            selectButton.gameObject.SetActive(false);
            if(total > 0)
            {
                stockButton.gameObject.SetActive(true);
                buyButton.gameObject.SetActive(false);
            }
            else
            {
                stockButton.gameObject.SetActive(false);
                buyButton.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Writes item.value when selected and 0 otherwise, into the applied field for this slot's
    /// type.
    /// </summary>
    public void SelectItem(bool selected)
    {
        float value = selected ? item.value : 0;
        switch (item.type)
        {
            case PreItemType.Damange:
                PlayerPrefsManager.appliedPreItemAmmo = value;
                break;
            case PreItemType.Health:
                PlayerPrefsManager.appliedPreItemHealth = value;
                break;
            case PreItemType.Skill:
                PlayerPrefsManager.appliedPreItemSkill = value;
                break;
        }
    }
}
