/*
 * One-time win gift. ReceiveGift plays the open animation and then offers a rewarded video through
 * a popup. When the video finishes, a random amount from the win-gift entry matching this gift's
 * index is granted through a gift popup; a video error shows a reason instead. The index comes
 * from post-incrementing the stored receivedWinGift counter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZALDATO;
using I2.Loc;

public class WinGiftController : MonoBehaviour
{
    public Animator animator;

    bool received;
    int giftIndex;

    /// <summary>
    /// The received flag makes later calls on the same object do nothing.
    /// </summary>
    public void ReceiveGift()
    {
        if (received)
            return;
        received = true;
        StartCoroutine(ReceivingGift());
    }

    IEnumerator ReceivingGift()
    {
        if(animator != null)
        {
            animator.SetTrigger("open");
            yield return new WaitForSeconds(1.5f);
        }

        if (PlayerPrefsManager.winCount < SingletonScriptableObject<DataManager>.Instance.videoGiftWinRequired)
            yield return null;

        // Post-increment: giftIndex takes the current count and the stored counter advances by
        // one, for example 2 becomes 3 and giftIndex is 2.
        giftIndex = PlayerPrefsManager.receivedWinGift++;
        InfoPopup popup = Instantiate(SingletonScriptableObject<DataManager>.Instance.infoPopupPrefab);
        // Watch starts WatchAd. The other action destroys this gift object immediately.
        popup.Show(ScriptLocalization.free_gift, ScriptLocalization.watch_ad_confirm, WatchAd, ScriptLocalization.watch.ToUpper(), () =>
        {
            DestroyImmediate(gameObject);
        }, false);
    }

    public void WatchAd()
    {

        // Both handlers are subscribed before the video. Each handler unsubscribes both, so one
        // result removes the pair and later videos do not reach this object.
        ZALDATO.ZALDATOScripts.THIS.OnZALDATOBonusHandler += OnFinishVideoReward;
        ZALDATO.ZALDATOScripts.THIS.OnZALDATOVideoError += OnUnfinishVideoReward;
        ZALDATOScripts.THIS.ShowVideoReward(0);
    }

    private void OnFinishVideoReward()
    {
        ZALDATO.ZALDATOScripts.THIS.OnZALDATOBonusHandler -= OnFinishVideoReward;
        ZALDATO.ZALDATOScripts.THIS.OnZALDATOVideoError -= OnUnfinishVideoReward;

        // The index is clamped to the last entry. With 5 entries and a giftIndex of 7, entry 4 is
        // used.
        int index = Mathf.Min(giftIndex, SingletonScriptableObject<DataManager>.Instance.winGifts.Length - 1);
        WinGift wingift = SingletonScriptableObject<DataManager>.Instance.winGifts[index];
        MoneyGift gift = new MoneyGift();
        // The integer Random.Range excludes its maximum, so +1 makes max reachable. Min 10 and max
        // 20 give 10 to 20 inclusive.
        int value = UnityEngine.Random.Range(wingift.min, wingift.max + 1);
        GameCurrency reward = new GameCurrency(wingift.type, value);
        gift.reward = reward;
        GiftPopup popup = Instantiate(SingletonScriptableObject<DataManager>.Instance.giftPopupPrefab);
        popup.Show(new Giftable[] { gift }, null, null, null);
        
        SingletonObject<GameAnalytics>.Instance.LogFinishVideoReward();
    }

    private void OnUnfinishVideoReward(ZALDATOScripts.ZALDATO_ERROR_TYPE error)
    {
        ZALDATO.ZALDATOScripts.THIS.OnZALDATOBonusHandler -= OnFinishVideoReward;
        ZALDATO.ZALDATOScripts.THIS.OnZALDATOVideoError -= OnUnfinishVideoReward;

        string reason = string.Empty;
        // Known error types map to their own messages, and any other error shows the general
        // error.
        switch (error)
        {
            case ZALDATOScripts.ZALDATO_ERROR_TYPE.NO_CONNECTION:
                reason = ScriptLocalization.no_internet;
                break;
            case ZALDATOScripts.ZALDATO_ERROR_TYPE.SKIP_BY_USER:
                reason = ScriptLocalization.video_skip;
                break;
            case ZALDATOScripts.ZALDATO_ERROR_TYPE.VIDEO_NOT_AVAIABLE:
                reason = ScriptLocalization.video_unavailable;
                break;
            default:
                reason = ScriptLocalization.general_error;
                break;
        }
        InfoPopup popup = Instantiate(SingletonScriptableObject<DataManager>.Instance.infoPopupPrefab);
        popup.Show(string.Empty, reason, null, null, null, false);
    }
}
