/*
 * Shows a revive offer with a five-second countdown, which the player can accept by watching a
 * rewarded video or paying two diamonds. Show stores the two callbacks and resets the timer; when
 * the object becomes active, OnEnable subscribes to the ad events and starts the countdown. The
 * purchasing and isInvisible flags freeze the countdown. When it runs out, the popup hides and
 * pass is called; a finished video or an allowed payment hides it and calls success.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using I2.Loc;
using ZALDATO;
using UnityEngine;
using UnityEngine.UI;

public class RescuePopup : MonoBehaviour
{
    public SceneController sceneController;
    public Text timeText;
    
    
    private float _time;

    /// <summary>
    /// Writing the time refreshes the label rounded to whole seconds, so 4.6 shows as 5.
    /// </summary>
    float time
    {
        get => _time;
        set
        {
            _time = value;
            timeText.text = _time.ToString("F0");
        }
    }

    System.Action pass;
    System.Action success;

    bool purchasing;
    bool isInvisible;
    /// <summary>
    /// Set during the last half-second of the countdown; WatchAd and PayForLife then do nothing.
    /// </summary>
    bool disable;
    
    public void Show(System.Action passBlock, System.Action successBlock)
    {
        pass = passBlock;
        success = successBlock;
        // These values are set before showing, because activating the object runs OnEnable and
        // starts the countdown that reads them.
        time = 5;
        disable = false;
        UIController uiController = gameObject.GetComponent<UIController>();
        if (uiController)
        {
            uiController.Show();
        }
        else
        {
            gameObject.SetActive(true);
        }
    }

    private void OnEnable()
    {
        ZALDATOScripts.THIS.OnZALDATOBonusHandler += OnFinishVideoReward;
        ZALDATOScripts.THIS.OnZALDATOVideoError += OnUnfinishVideoReward;
        
        StartCoroutine(CountDown());
    }

    private void OnDisable()
    {
        ZALDATOScripts.THIS.OnZALDATOBonusHandler -= OnFinishVideoReward;
        ZALDATOScripts.THIS.OnZALDATOVideoError -= OnUnfinishVideoReward;
    }

    IEnumerator CountDown()
    {
        while (time > 0)
        {
            // Each step first waits out any purchase or hidden state, then takes 0.1 off over 0.1
            // seconds of real time, so the count keeps running while the game is paused.
            yield return new WaitWhile(() => purchasing || isInvisible);
            time -= 0.1f;
            if (time < 0.5f)
            {
                disable = true;
            }
            yield return new WaitForSecondsRealtime(0.1f);
        }
        
        yield return new WaitWhile(() => purchasing || isInvisible);
        UIController uiController = gameObject.GetComponent<UIController>();
        if (uiController)
        {
            uiController.Hide();
        }
        else
        {
            gameObject.SetActive(false);   
        }
        // pass runs a tenth of a second after the popup hides.
        yield return new WaitForSecondsRealtime(0.1f);
        pass();
    }

    public void WatchAd()
    {
        lock (this)
        {
            if (disable || purchasing)
            {
                return;
            }

            // purchasing stays set until the reward arrives or the error popup is closed, holding
            // the countdown meanwhile.
            purchasing = true;
            ZALDATOScripts.THIS.ShowVideoReward(0);
        }
    }

    void OnFinishVideoReward()
    {
        UIController uiController = gameObject.GetComponent<UIController>();
        if (uiController.IsNull())
        {
            gameObject.SetActive(false);
        }
        else
        {
            uiController.Hide();
        }
        purchasing = false;
        SingletonObject<GameAnalytics>.Instance.LogFinishVideoReward();
        success();
    }

    void OnUnfinishVideoReward(ZALDATOScripts.ZALDATO_ERROR_TYPE error)
    {
        string errorText = string.Empty;
        switch (error)
        {
            case ZALDATOScripts.ZALDATO_ERROR_TYPE.NO_CONNECTION:
                errorText = ScriptLocalization.no_internet;
                break;
            case ZALDATOScripts.ZALDATO_ERROR_TYPE.SKIP_BY_USER:
                errorText = ScriptLocalization.video_skip;
                break;
            case ZALDATOScripts.ZALDATO_ERROR_TYPE.VIDEO_NOT_AVAIABLE:
                errorText = ScriptLocalization.video_unavailable;
                break;
            default:
                errorText = ScriptLocalization.general_error;
                break;
        }
        // purchasing is cleared only when the error popup's callback runs, so the countdown stays
        // frozen while the message is shown.
        var info = Instantiate(SingletonScriptableObject<DataManager>.Instance.infoPopupPrefab);
        info.Show(string.Empty, errorText, null, string.Empty, () =>
        {
            purchasing = false;
        }, false);
    }

    public void PayForLife()
    {
        lock (this)
        {
            if (disable || purchasing)
            {
                return;
            }
            purchasing = true;
            // Costs two diamonds; RequestBalance decides through its callback whether the spend
            // goes ahead, and a refusal just clears purchasing.
            GameCurrency price = new GameCurrency(GameCurrencyType.Diamond, 2);
            PlayerWallet.RequestBalance(price.type, price.value, sceneController, (isAllowed) =>
            {
                if (isAllowed)
                {
                    PlayerPrefsManager.AddMoney(price, -1);
                    SingletonObject<GameAnalytics>.Instance.LogSpentVirtualCurrency("revive", price.type.ToString(), price.value);
                    UIController uiController = gameObject.GetComponent<UIController>();
                    if (uiController)
                    {
                        uiController.Hide();
                    }
                    else
                    {
                        gameObject.SetActive(false);   
                    }
                    purchasing = false;
                    success();
                }
                else
                {
                    purchasing = false;
                }
            });
        }
    }

    /// <summary>
    /// While this is true, the countdown holds.
    /// </summary>
    public void OnVisionChange(bool _isInvisible)
    {
        isInvisible = _isInvisible;
    }
}
