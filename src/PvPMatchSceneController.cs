/*
 * Runs the fake matchmaking screen before a PvP match. OnView reads the player's name and PvP
 * leaderboard score, shows them, then starts a coroutine that waits a random time and picks a bot.
 * The bot plane is chosen by weight, with weight shifted toward plane 3 on win streaks. It also
 * creates a random opponent profile, stores the bot index and name in PlayerPrefsManager for the
 * PvP scene, counts down and loads that scene. ChooseBet stores the stake before the menu
 * continues.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PvPMatchSceneController : MonoBehaviour
{
    public SceneController sceneController;
    public WeightedAirplane weightedAirplane;
    public GameObject[] searchObjs;
    public Text searchSecText;
    public Text readyText;
    public PvPUserPopup mePopup;
    public PvPUserPopup oppPopup;
    public UIController uiController;

    public void OnView()
    {
        // Two nested leaderboard callbacks: the name request must finish before the score request,
        // and the coroutine starts only after both have returned.
        LeaderboardManager.Instance.CurrentUserName(name =>
        {
            LeaderboardManager.Instance.CurrentUserScore(LeaderboardType.PvP, score =>
                {
                    PvPUser user = new PvPUser
                    {
                        name = name,
                        pvpPoint = score,
                        planeIndex = PlayerPrefsManager.selectedAirplane,
                        pvpWinCount = PlayerPrefsManager.pvpWinCount
                    };
                    mePopup.UpdateView(user);

                    StartCoroutine(MatchingBot());
                }
            );
        });
    }

    private IEnumerator MatchingBot()
    {
        // Integer Random.Range excludes the max, so the search lasts 1 to 9 seconds. The counter
        // shows 0 up to rndSec-1.
        int rndSec = Random.Range(1, 10);
        for (int i = 0; i < rndSec; i++)
        {
            searchSecText.text = i.ToString();
            yield return Constants.wait1Sec;
        }

        //Increase dirty ai chance
        var weights = new List<int>(weightedAirplane.Keys);
        // Adds 10 per current win streak to the weight of key 3, e.g. a streak of 2 adds 20. The
        // change is written back into weightedAirplane, so the added weight stays in that
        // dictionary.
        for (int i = weights.Count - 1; i >= 0; i--)
        {
            int key = weights[i];
            if (key == 3)
            {
                weightedAirplane[key] = weightedAirplane[key] + 10 * PlayerPrefsManager.pvpWinStreak;
                break;
            }
        }

        int AIIndex = weightedAirplane.From().TakeOne();
        // Saved so PvPSceneController.Awake can give the AI the same plane shown here.
        PlayerPrefsManager.pvpRandomBot = AIIndex;

        foreach (GameObject o in searchObjs)
        {
            o.SetActive(false);
        }

        string oppName = SingletonScriptableObject<DataManager>.Instance.playerName.RandomName();
        PlayerPrefsManager.pvpOppName = oppName;

        PvPUser opp = new PvPUser
        {
            name = oppName,
            planeIndex = AIIndex,
            pvpWinCount = Random.Range(0, 100),
        };
        // Opponent points are about three per win plus 0 to 9, e.g. 20 wins gives 60 to 69.
        opp.pvpPoint = Random.Range(opp.pvpWinCount * 3, opp.pvpWinCount * 3 + 10);

        oppPopup.UpdateView(opp);
        oppPopup.gameObject.SetActive(true);

        yield return Constants.wait1Sec;

        readyText.gameObject.SetActive(true);
        // Counts 3, 2, 1 one second apart before the scene switch.
        for (int i = 3; i > 0; i--)
        {
            readyText.text = i.ToString();
            yield return Constants.wait1Sec;
        }

        sceneController.LoadScene("PvP");
    }

    public void ChooseBet(MoneyGift bet)
    {
        // The bet is recorded only if RequestBalance reports the player can afford it. pvpBet
        // later picks the PvP match table and the end-of-match payout.
        PlayerWallet.RequestBalance(bet.reward.type, bet.reward.value, sceneController, isAllowed =>
        {
            if (isAllowed)
            {
                PlayerPrefsManager.pvpBet = bet.reward;
                PlayerPrefsManager.AddMoney(bet.reward, -1);
                uiController.Show();
            }
        });
    }
}
