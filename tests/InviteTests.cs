using Xunit;

public class InviteTests
{
    const string Login = "call InviteFBPanel.TryLoginFB", Invite = "call InviteFBPanel.InviteFBFriends";
    const string ToggleFirst = "call InviteFBItem.button.onClick.Invoke";

    [Fact]
    public void InvitingANewFriendPaysTodaysRewardSavesThemAndOpensTheFirstMilestone()
    {
        string output = GameRun.AfterFirstRun().Run("--server", "wait 12", Login, "wait 1",
            "call InviteFBPanel.ToggleAll", ToggleFirst, Invite, "wait 1", "screen", "call GiftPopup.ReceiveGift",
            "get PlayerPrefsManager.gold", "get PlayerPrefsManager.dailyInviteFriends", "get PlayerPrefsManager.inviteFriends",
            "get InviteFBPanel.collectButton.interactable", "call InviteFBPanel.ReceiveInviteReward",
            "get PlayerPrefsManager.receivedInviteReward", "get InviteFBPanel.collectButton.interactable",
            "call InviteFBPanel.ToggleAll", ToggleFirst, Invite, "wait 1", "get PlayerPrefsManager.dailyInviteFriends",
            "screen");
        Assert.Contains("[Facebook] app request \"Come play this great game!\" to 1: inv-20001", output);
        Assert.Contains("[Title] Congratulations", output);
        Assert.Equal("2050", GameRun.Value(output, "PlayerPrefsManager.gold"));
        Assert.Equal("inv-20001", GameRun.Value(output, "PlayerPrefsManager.dailyInviteFriends"));
        Assert.Equal("inv-20001", GameRun.Value(output, "PlayerPrefsManager.inviteFriends"));
        Assert.Contains("> get InviteFBPanel.collectButton.interactable\nTrue", output);
        Assert.Equal("1", GameRun.Value(output, "PlayerPrefsManager.receivedInviteReward"));
        Assert.Contains("> get PlayerPrefsManager.receivedInviteReward\n1\n> get InviteFBPanel.collectButton.interactable\nFalse", output);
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
        Assert.Equal("3000", GameRun.Value(output, "PlayerPrefsManager.gold"));
        Assert.Contains("[Description] You reached today's invite limit.", output);
        Assert.DoesNotContain("You already invited", output);
    }
}
