/*
 * Runs a trial of the plane last viewed in the shop on the first difficulty of levelData, with
 * counting switched off. The run returns to the plane shop when it finishes or when the player
 * confirms quitting from the pause prompt.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TryOutSceneController : MainPlaySceneController
{
    public StageData levelData;
    /// <summary>
    /// Runs after base setup so these values override it: no pre-item support, player level 9,
    /// skill 1, and the background and clouds of the first difficulty.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        PlayerPrefsManager.appliedPreItemSupport = 0;
        gameController.playerController.playerIndex = PlayerPrefsManager.viewedPlane;
        gameController.playerController.playerLevel = 9;
        gameController.playerController.unlockSkill = 1;

        //unlimit life, score
        gameController.canCount = false;

        //bg
        LevelEnviroment levelEnviroment = SingletonScriptableObject<DataManager>.Instance.enviroments[levelData.diffs[0].background];
        gameController.background.texture = levelEnviroment.background;
        gameController.cloudEff.SetActive(levelEnviroment.hasCloud);
    }

    public override void StartGame()
    {
        base.StartGame();

        //start
        StageDiff diff = levelData.diffs[0];
        gameController.StartGame(7, diff.waves, SingletonScriptableObject<DataManager>.Instance.enviroments[diff.background], diff.enemies);
    }

    /// <summary>
    /// Left empty so combos aren't tracked during a trial.
    /// </summary>
    public override void UpdateCombo()
    {
    }

    public override void FinishGame(bool canRevive)
    {
        base.FinishGame(canRevive);

        StartCoroutine(Finishing());
    }

    /// <summary>
    /// Realtime waits keep counting even when timeScale is 0; time is frozen before hiding the
    /// player, and Back runs only once the hide completes.
    /// </summary>
    IEnumerator Finishing()
    {
        yield return new WaitForSecondsRealtime(2f);
        gameController.playerController.OnGameFinish();

        yield return new WaitForSecondsRealtime(2f);
        Time.timeScale = 0f;
        gameController.playerController.HidePlayer(() =>
        {
            Back();
        });
    }

    public override void PauseGame()
    {
        base.PauseGame();

        // Freezes play while the quit prompt is open; the yes option leaves through Back and the
        // other option sets timeScale back to 1.
        Time.timeScale = 0f;

        //Loc.quit_confirm
        InfoPopup popup = Object.Instantiate(SingletonScriptableObject<DataManager>.Instance.infoPopupPrefab);
        popup.Show(string.Empty, I2.Loc.ScriptLocalization.quit_confirm, () =>
        {
            Back();
        }, I2.Loc.ScriptLocalization.yes.ToUpper(), () =>
        {
            Time.timeScale = 1f;
        }, false);
    }

    void Back()
    {
        // Writes the plane index back so the shop shows the same plane on return.
        PlayerPrefsManager.viewedPlane = gameController.playerController.playerIndex;
        QuickGoToScreen(QuickViewScreen.PlaneShop, false);
    }
}
