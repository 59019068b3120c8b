/*
 * Shows gold, diamond and energy in a top bar and regenerates energy over time. Awake draws money
 * and subscribes to currency change events, which OnDestroy removes. While enabled, a coroutine
 * refreshes the energy countdown every real-time second and grants energy once energyDeltaSec has
 * passed since lastEnergyTime, capped at maxEnergy; once full it waits for energy to drop and
 * restarts itself.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TopPanel : MonoBehaviour
{
    public MyButton goldButton;
    public MyButton diamondButton;

    public Text energyText;
    public Text energyInfoText;

    /// <summary>
    /// Holds the running EnergyUpdate so OnDisable can stop it; EnergyUpdate reassigns it when it
    /// restarts itself.
    /// </summary>
    private Coroutine energyCoroutine;

    void Awake()
    {
        // Drawn before subscribing so the bar shows current values at once; energy is drawn by the
        // coroutine started in OnEnable.
        DisplayMoney();

        SingletonObject<EventDispatcher>.Instance.RegisterListener(
            EventID.OnPlayerGoldChanged, DisplayMoney);
        SingletonObject<EventDispatcher>.Instance.RegisterListener(
            EventID.OnPlayerDiamondChanged, DisplayMoney);
        SingletonObject<EventDispatcher>.Instance.RegisterListener(
            EventID.OnPlayerEnergyChanged, DisplayEnergy);
    }

    void OnDestroy()
    {
        SingletonObject<EventDispatcher>.Instance.RemoveListener(
            EventID.OnPlayerGoldChanged, DisplayMoney);
        SingletonObject<EventDispatcher>.Instance.RemoveListener(
            EventID.OnPlayerDiamondChanged, DisplayMoney);
        SingletonObject<EventDispatcher>.Instance.RemoveListener(
            EventID.OnPlayerEnergyChanged, DisplayEnergy);
    }

    void OnEnable()
    {
        energyCoroutine = StartCoroutine(EnergyUpdate());
    }

    void OnDisable()
    {
        if (energyCoroutine != null)
        {
            StopCoroutine(energyCoroutine);
            energyCoroutine = null;
        }
    }

    /// <summary>
    /// The parameter only matches the event listener signature and is ignored; unassigned or
    /// destroyed buttons make this a no-op.
    /// </summary>
    public void DisplayMoney(object param = null)
    {
        if(goldButton.IsNull() || diamondButton.IsNull())
        {
            return;
        }

        goldButton.mainText.text = PlayerPrefsManager.GetMoneyWithType(GameCurrencyType.Gold).ToShortNumberString();
        diamondButton.mainText.text = PlayerPrefsManager.GetMoneyWithType(GameCurrencyType.Diamond).ToShortNumberString();
    }

    public void DisplayEnergy(object param = null)
    {
        if (energyText.IsNull() || energyInfoText.IsNull())
        {
            return;
        }

        var now = Singleton<NetworkSync>.Instance.currentTime;
        var delta = now.DeltaSecond(PlayerPrefsManager.lastEnergyTime);

        // Shows current over max, e.g. "3/5".
        energyText.text = PlayerPrefsManager.GetMoneyWithType(GameCurrencyType.Energy).ToFullNumberString() + "/" + SingletonScriptableObject<DataManager>.Instance.maxEnergy;
        if (PlayerPrefsManager.GetMoneyWithType(GameCurrencyType.Energy) >= SingletonScriptableObject<DataManager>.Instance.maxEnergy)
        {
            energyInfoText.text = string.Empty;
        }
        else
        {
            // Time until the next energy point: energyDeltaSec minus seconds since lastEnergyTime,
            // e.g. 300 - 120 leaves 180 seconds.
            energyInfoText.text = (SingletonScriptableObject<DataManager>.Instance.energyDeltaSec - delta).ToShortTimeString();
        }
    }

    IEnumerator EnergyUpdate()
    {
        // Runs while energy is below max, then refreshes once and waits for energy to drop again.
        while (PlayerPrefsManager.GetMoneyWithType(GameCurrencyType.Energy) < SingletonScriptableObject<DataManager>.Instance.maxEnergy)
        {
            DisplayEnergy();

            var now = Singleton<NetworkSync>.Instance.currentTime;
            var delta = now.DeltaSecond(PlayerPrefsManager.lastEnergyTime);
            // Grants whole elapsed intervals, capped by the room left: delta 650, interval 300,
            // energy 3 of 5 gives floor 2, remain 2, so 2 are added. This branch does not yield,
            // so the loop re-checks the new total at once.
            if (delta >= SingletonScriptableObject<DataManager>.Instance.energyDeltaSec)
            {
                var remain = SingletonScriptableObject<DataManager>.Instance.maxEnergy - PlayerPrefsManager.GetMoneyWithType(GameCurrencyType.Energy);

                PlayerPrefsManager.AddMoney(GameCurrencyType.Energy, Mathf.Min(remain, Convert.ToInt32(Math.Floor(delta / SingletonScriptableObject<DataManager>.Instance.energyDeltaSec))), 1);
            }
            else
            {
                yield return new WaitForSecondsRealtime(1.0f);
            }
        }

        DisplayEnergy();
        // Spending below max while the panel stays enabled starts the countdown again.
        yield return new WaitUntil(() => PlayerPrefsManager.GetMoneyWithType(GameCurrencyType.Energy) < SingletonScriptableObject<DataManager>.Instance.maxEnergy);
        // The new handle replaces the field so OnDisable stops the instance that is actually
        // running.
        energyCoroutine = StartCoroutine(EnergyUpdate());
    }
}
