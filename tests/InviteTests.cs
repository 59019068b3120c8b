using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

public class InviteTests
{
    const string Login = "call InviteFBPanel.TryLoginFB", Invite = "call InviteFBPanel.InviteFBFriends";
    const string ToggleFirst = "call InviteFBItem.button.onClick.Invoke";

    [Fact]
    public void InvitingANewFriendPaysTodaysRewardSavesThemAndOpensTheFirstMilestone()
    {
        // The first round toggles all friends and then one item again, leaving a single friend
        // selected, as the request "to 1" below shows. The same steps are repeated at the end to
        // invite that friend a second time on the same day.
        string output = GameRun.AfterFirstRun().Run("--server", "wait 12", Login, "wait 1",
            "call InviteFBPanel.ToggleAll", ToggleFirst, Invite, "wait 1", "screen", "call GiftPopup.ReceiveGift",
            "get PlayerPrefsManager.gold", "get PlayerPrefsManager.dailyInviteFriends", "get PlayerPrefsManager.inviteFriends",
            "get InviteFBPanel.collectButton.interactable", "call InviteFBPanel.ReceiveInviteReward",
            "get PlayerPrefsManager.receivedInviteReward", "get InviteFBPanel.collectButton.interactable",
            "call InviteFBPanel.ToggleAll", ToggleFirst, Invite, "wait 1", "get PlayerPrefsManager.dailyInviteFriends",
            "screen");
        Assert.Contains("[Facebook] app request \"Come play this great game!\" to 1: inv-20001", output);
        Assert.Contains("[Title] Congratulations", output);
        // 2000 + 50: the gift taken with ReceiveGift pays for the one invited friend.
        Assert.Equal("2050", GameRun.Value(output, "PlayerPrefsManager.gold"));
        Assert.Equal("inv-20001", GameRun.Value(output, "PlayerPrefsManager.dailyInviteFriends"));
        Assert.Equal("inv-20001", GameRun.Value(output, "PlayerPrefsManager.inviteFriends"));
        Assert.Contains("> get InviteFBPanel.collectButton.interactable\nTrue", output);
        Assert.Equal("1", GameRun.Value(output, "PlayerPrefsManager.receivedInviteReward"));
        // Matching both reads as one block ties this False to the read made right after
        // ReceiveInviteReward, not to the earlier True.
        Assert.Contains("> get PlayerPrefsManager.receivedInviteReward\n1\n> get InviteFBPanel.collectButton.interactable\nFalse", output);
        // Inviting the same friend again on the same day is refused with this message, and no
        // second gift is paid.
        Assert.Contains("[Description] You already invited these friends today.", output);
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void TheDailyCapLimitsThePayAndAPlayerAtTheCapIsToldMax()
    {
        string output = GameRun.AfterFirstRun().Run("--server", "wait 12", Login, "wait 1", ToggleFirst,
            "get InviteFBPanel.dailyReward.mainText.text", Invite, "wait 1", "call GiftPopup.ReceiveGift",
            "get PlayerPrefsManager.gold", Invite, "wait 1", "screen");
        Assert.Equal("1,000", GameRun.Value(output, "InviteFBPanel.dailyReward.mainText.text"));
        // Gold rises by exactly the 1,000 shown as the daily reward.
        Assert.Equal("3000", GameRun.Value(output, "PlayerPrefsManager.gold"));
        // At the cap, the second invite gets the limit message and not the already-invited one, so
        // the cap is checked first.
        Assert.Contains("[Description] You reached today's invite limit.", output);
        Assert.DoesNotContain("You already invited", output);
    }
}

public class AnalyticsTests
{
    [Fact]
    public void ScreensAndEventsReachTheAnalyticsLogsWithTheirValues()
    {
        // Screens 2 and 6 are opened, the rank canvas is hidden, a plane upgrade spends gold, and
        // a share is made, so each step's log can be matched in order.
        string output = GameRun.AfterFirstRun().Run("--server", "wait 12", "call MenuSceneController.QuickGoToScreen 2",
            "call MenuSceneController.QuickGoToScreen 6", "call MenuSceneController.rankCanvas.Hide",
            "call ShopSceneController.UpgradePlane", "get PlayerPrefsManager.gold", "call SettingsPopup.ShareFB");
        // The upgrade's cost is taken from the drop in gold: a read of 1800 means 200 was spent.
        int spent = 2000 - int.Parse(GameRun.Value(output, "PlayerPrefsManager.gold"));
        // Each screen is logged while the command that opens it runs, before the next command's
        // echo.
        Assert.Contains("[GoogleAnalytics] screen PlaneShop\n> call MenuSceneController.QuickGoToScreen 6\n[GoogleAnalytics] screen Rank", output);
        Assert.Contains("> call MenuSceneController.rankCanvas.Hide\n[GoogleAnalytics] screen PlaneShop", output);
        Assert.Contains("[Facebook] event fb_mobile_spent_credits {\"fb_content_type\":\"upgrade_plane\",\"virtual_currency_name\":\"Gold\",\"value\":" + spent + "}", output);
        Assert.Contains("[Firebase] event spend_virtual_currency item_name=upgrade_plane, virtual_currency_name=Gold, value=" + spent, output);
        Assert.Contains("[Facebook] event share {\"content_type\":\"game_store_url\"}", output);
        Assert.Contains("[Firebase] event share content_type=game_store_url", output);
    }
}

public class AdsTests
{
    /// <summary>
    /// Sets the demo dropdown to an option. Each set runs that option's action at once, as the log
    /// line right after each echo shows.
    /// </summary>
    static string Pick(int option) => "call DemoEx.dropDownMenu.set_value " + option;

    [Fact]
    public void AdsLoadAndShowAndTheSdkMenuRunsItsActions()
    {
        string output = GameRun.AfterFirstRun().Run("--server", "wait 12", "call SceneManager.LoadScene DemoEx", "wait 1",
            "call AdmobAds.ShowBanner true", "call AdmobAds.ShowInterestitial", "call AdmobAds.CallShowVideo", "call AdmobAds.CallShowVideo",
            "get AdmobAds.txtDisplay.text", "call ZALDATOUnityAds.ShowVideo", Pick(2), Pick(3), Pick(4), Pick(6), Pick(9), Pick(0));
        Assert.Contains("[AdMob] banner ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX shown", output);
        Assert.Contains("shown and closed\nHandleInterstitialClosed event received\n[AdMob] interstitial ca-app-pub-XXXXXXXXXXXXXXXX/YYYYYYYYYY loaded", output);
        Assert.Equal("User rewarded with: 1 ---- coins", GameRun.Value(output, "AdmobAds.txtDisplay.text"));
        Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(output, @"\[AdMob\] rewarded video \S+ watched").Count);
        Assert.Contains("[UnityAds] rewardedVideo shown: Finished\nError: Add Bonus Here", output);
        Assert.Contains(Pick(2) + "\n[ZALDATO] interstitial shown and closed", output);
        Assert.Contains(Pick(3) + "\n[ZALDATO] rewarded video 0 watched to the end\nError: Add coin/diamond for user here", output);
        Assert.Contains(Pick(4) + "\n[Facebook] logged in as Player", output);
        Assert.Contains(Pick(6) + "\n[Facebook] app request", output);
        Assert.Contains(Pick(9) + "\n[Facebook] event", output);
        Assert.Contains("[ZALDATO] banner shown and closed\n[Firebase] event view_item", output);
    }

    [Fact]
    public void CrossPromotionFillsFromTheSdkListsAndPostsImpressionsAndClicks()
    {
        // Option 11 fills the cross-promotion list. After an icon click and option 12, the
        // banner's size and position are read, and back closes the more-games canvas.
        string output = GameRun.AfterFirstRun().Run("--server", "wait 12", "call SceneManager.LoadScene DemoEx", "wait 1",
            Pick(11), "wait 1", "screen", "get CanvasScaler.referenceResolution", "call ZALDATO.GameItem.OpenURL", "wait 1",
            Pick(12), "get DemoEx.gBanner.transform.sizeDelta", "get DemoEx.gBanner.transform.position",
            "back", "get DemoEx.gCanvasMoreGame.activeSelf");
        // Impressions are posted as lists of ad ids: first two, then three drawn from 1 to 3, then
        // four that wrap round to id 1 again.
        Assert.Contains("[server] promo impression: {\"adIds\":[1,2]}", output);
        Assert.Matches("promo impression: {\"adIds\":\\[[123],[123],[123]\\]}", output);
        Assert.Contains("[server] promo impression: {\"adIds\":[1,2,3,1]}", output);
        Assert.Equal(3, System.Text.RegularExpressions.Regex.Matches(output, "POST /api/v2/apps/0/ads/impression -> 200").Count);
        Assert.Contains("[Title] Sky Patrol\n[Title] Orbit Racer", output);
        Assert.Equal("(1280.0, 800.0)", GameRun.Value(output, "CanvasScaler.referenceResolution"));
        // The server stand-in logs from its own thread, so its lines may fall between the game's.
        var click = System.Text.RegularExpressions.Regex.Match(output, @"\[ZALDATO\] click ICON (\d)\n");
        Assert.True(click.Success);
        Assert.Contains("OpenURL: https://store.invalid/", output);
        // The click post carries the same icon number that the game logged for the click.
        Assert.Contains("[server] promo click: {\"adIds\":[" + click.Groups[1].Value + "]}", output);
        Assert.Equal("(1200.0, 50.0)", GameRun.Value(output, "DemoEx.gBanner.transform.sizeDelta"));
        Assert.Equal("(0.0, 1255.0, 0.0)", GameRun.Value(output, "DemoEx.gBanner.transform.position"));
        Assert.Equal("False", GameRun.Value(output, "DemoEx.gCanvasMoreGame.activeSelf"));
    }

    [Fact]
    public void InterstitialIconsWrapOverAnIconListOfOne()
    {
        string output = GameRun.AfterFirstRun().Run("--server", "wait 12", "call SceneManager.LoadScene DemoEx", "wait 1",
            "call ZALDATOData.lstIcon.RemoveRange 1 2", Pick(11), "wait 1");
        // With one icon in the list, all four interstitial slots repeat id 1.
        Assert.Contains("[server] promo impression: {\"adIds\":[1,1,1,1]}", output);
    }
}

/// <summary>
/// Shares the collection that has parallel runs turned off, so this test does not overlap another
/// test that uses the process-wide game state.
/// </summary>
[Collection("in-process")]
public class FBLeaderBoardTests
{
    // No scene holds the board, so it is built here; avatar downloads fail (a closed port) and give small textures.
    [Fact]
    public void EveryFriendGetsARowWhenTheAvatarsFailToLoad()
    {
        // Sets the data folder and a closed-port server address for this process once, before any
        // game code runs.
        GameRun.InProcess();
        ZALDATO.FBLogin.FriendHightScore.lstPlayerScore = new System.Collections.Generic.List<ZALDATO.FBLogin.PlayerScore> {
            new() { name = "A", score = 2, url = "https://avatar.invalid/a.png" }, new() { name = "B", score = 1, url = "https://avatar.invalid/b.png" } };
        // Builds the row template: an Image, an Avatar child with its own Image, and three Text
        // children.
        var row = new GameObject("Row");
        row.AddComponent<Image>();
        new GameObject("Avatar").AddComponent<Image>().transform.SetParent(row.transform);
        for (int i = 0; i < 3; i++)
            new GameObject("Text").AddComponent<Text>().transform.SetParent(row.transform);
        var board = new GameObject("Board").AddComponent<ZALDATO.FBLeaderBoard>();
        board.gInstance = row;
        board.scrollRect = board.gameObject.AddComponent<ScrollRect>();
        // After Engine.Run(1), the board must hold one child per score, both made even though the
        // avatar requests fail.
        Engine.Run(1);
        Assert.Equal(2, board.transform.childCount);
    }
}
