/*
 * Shows a one-time currency gift. It sets the gift icon and amount, plays an effect, and opens the
 * main panel after 2.5 seconds of unscaled time. Collect adds the gift to the player's money, runs
 * the optional hide callback, and hides the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;

public class FirstTimePopup : MonoBehaviour
{
    public GameObject giftEff;
    public UIController mainPanel;

    public Image currencyImage;
    public Text giftValue;

    GameCurrency gift;
    Action hideAction;

    public void Show(GameCurrency aGift, Action aHideAction = null)
    {
        gameObject.SetActive(true);

        gift = aGift;

        hideAction = aHideAction;

        currencyImage.sprite = SingletonScriptableObject<DataManager>.Instance.currencySprites[aGift.type];
        giftValue.text = aGift.value.ToFullNumberString();

        StartCoroutine(Showing());
    }

    private IEnumerator Showing()
    {
        giftEff.SetActive(true);
        yield return new WaitForSecondsRealtime(2.5f);
        mainPanel.gameObject.SetActive(true);
        mainPanel.Show();
    }

    public void Collect()
    {
        PlayerPrefsManager.AddMoney(gift, 1);

        if (hideAction != null)
            hideAction();

        gameObject.SetActive(false);
    }
}
