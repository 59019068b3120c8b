/*
 * Counts down to the next online gift on a Text label. Once a second it takes the threshold of
 * gift number maxOnlineReward, subtracts NetworkSync's onlineTime, divides by 1000 and formats the
 * result. When that index runs past the end of DataManager's onlineGifts table, the loop stops and
 * the label is hidden.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class OnlineGiftCountDown : MonoBehaviour
{
    Text text;

    void Awake()
    {
        text = GetComponent<Text>();
    }

    void Start()
    {
        StartCoroutine(CountDown());
    }

    IEnumerator CountDown()
    {
        double milisec = 0;
        do
        {
            // All gifts have been reached, so there is no next threshold; the break exits the loop
            // and hides the text.
            if (PlayerPrefsManager.maxOnlineReward >= SingletonScriptableObject<DataManager>.Instance.onlineGifts.Length)
            {
                milisec = 0;
                break;
            }
            milisec = SingletonScriptableObject<DataManager>.Instance.onlineGifts[PlayerPrefsManager.maxOnlineReward].milisec;
            text.text = ((milisec - Singleton<NetworkSync>.Instance.onlineTime) / 1000).ToShortTimeString();
            yield return new WaitForSeconds(1);
        } while (milisec > 0);
        text.gameObject.SetActive(false);
    }
}
