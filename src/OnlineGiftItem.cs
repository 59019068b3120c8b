/*
 * Shows one online gift row: its time threshold, its reward amount and currency icon, and whether
 * it can be claimed or was already claimed. Only the row whose index equals maxOnlineReward runs a
 * live countdown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OnlineGiftItem : MonoBehaviour
{
    public Text descriptionText;
    public MyButton rewardButton;
    public GameObject completion;
    public GameObject info;
    public Button getButton;
    public GameObject doneButton;

    double milisec;

    public void UpdateView(OnlineGift gift, int index)
    {
        descriptionText.text = (gift.milisec / 1000).ToFullTimeString();
        rewardButton.mainText.text = gift.reward.value.ToFullNumberString();
        rewardButton.leftImage.sprite = SingletonScriptableObject<DataManager>.Instance.currencySprites[gift.reward.type];
        getButton.interactable = index < PlayerPrefsManager.maxOnlineReward;
        // Rows below maxOnlineReward have been reached and can be claimed, and a done mark appears
        // once receivedOnlineReward holds a value above 0. Later rows are locked.
        if (index < PlayerPrefsManager.maxOnlineReward)
        {
            getButton.interactable = true;
            doneButton.gameObject.SetActive(PlayerPrefsManager.receivedOnlineReward[index] > 0);
        }
        else
        {
            getButton.interactable = false;
            doneButton.gameObject.SetActive(false);
        }
        // completion and info are always opposite, so only one of the two shows.
        completion.SetActive(getButton.interactable);
        info.SetActive(!completion.activeSelf);

        // Stops any earlier countdown before a possible new one, so a second UpdateView call on
        // the same row never leaves two loops writing the text.
        StopAllCoroutines();
        if (index == PlayerPrefsManager.maxOnlineReward)
        {
            milisec = gift.milisec;
            StartCoroutine(CountDown());
        }
    }

    /// <summary>
    /// Runs until it is stopped or the object goes away, overwriting the threshold text once a
    /// second with the time remaining.
    /// </summary>
    IEnumerator CountDown()
    {
        while (true)
        {
            descriptionText.text = ((milisec - Singleton<NetworkSync>.Instance.onlineTime) / 1000).ToFullTimeString();
            yield return new WaitForSeconds(1);
        }
    }
}
