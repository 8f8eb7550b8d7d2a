/*
 * Tests that start a GameRun from saved-data text, send it newline-separated commands, and check
 * the returned screen dump and the Output log.
 */
using Xunit;

public class StartTests
{
    [Fact]
    public void StartOpensTheLobbyWithTheSavedGold()
    {
        // The saved gold of 1234 should appear on the lobby's gold label.
        using var game = new GameRun("int Gold=1234\n");
        string shown = game.Run("show");
        Assert.Contains("android: com.unity3d.player.UnityPlayer.currentActivity.Login()", game.Output);
        Assert.StartsWith("[UI_Lobby]", shown);
        Assert.Contains("Root/Gold/Text: \"1234\"", shown);
    }

    [Fact]
    public void LobbyStartOpensCarSelectWithTheSavedCar()
    {
        using var game = new GameRun("int SelectCarId=3\n");
        // Clicking the lobby's start button should open car select, where saved car id 3 shows as
        // Police.
        string shown = game.Run("click Canvas/UI_Lobby/Root/StartBtn\nshow");
        Assert.StartsWith("[UI_SelectCar]", shown);
        Assert.Contains("showroom: Police", shown);
        Assert.Contains("\"Lv.0 / 5     最大速度 : 110\"", shown);
        Assert.Contains("Root/UnlockGold/Text: \"4000\"", shown);
        Assert.Contains("Root/BuyBtn: button", shown);
    }
}
