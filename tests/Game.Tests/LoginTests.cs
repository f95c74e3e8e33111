/*
 * Drives the running game through login, logout, a level-locked screen, the world picker and the
 * stage stack. Each test checks scene objects, session data and that StandInPlayer counted no
 * errors. All tests sit in the "game" collection, so xUnit never runs them in parallel with other
 * tests of that collection.
 */
using System.IO;
using Engine.Net;
using Engine.Stage;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("game")]
public class LoginTests
{
    /// <summary>
    /// Starts the theme switch as a coroutine on MainControl, then lets the game run three seconds
    /// so the switch is done before the caller looks at the scene.
    /// </summary>
    static void Show(SID sid)
    {
        MainControl.Instance.StartCoroutine(MainMenuController.ShowTheme(sid));
        StandInPlayer.Run(3f);
    }

    [Fact]
    public void OfflineLoginReachesTheHomeScreen()
    {
        // The click path picks the cloned test-user button marked #4, and the account checked next
        // is the one that button logs in with.
        GameFixture.LogIn("click Canvas/LoginController/TestUserPanel/ScrollPanel/Content/TestUserBtn(Clone)#4");

        Assert.Equal("QA05", Common.Data.PBDatas.LoginData.Account);
        Assert.Equal(SID.MainMenuController, StageManager.GetNowSceneSID);
        Assert.True(NetManager.IsConnectToServer());
        Assert.Equal("測試玩家", Common.Data.PBDatas.UserData.NickName);
        Assert.Equal(0, StandInPlayer.ErrorCount);
    }

    [Fact]
    public void BackToLoginDropsTheSessionAndShowsTheLoginScene()
    {
        GameFixture.LogIn();

        MainControl.OnBackToLogin();
        StandInPlayer.Run(3f);

        Assert.NotNull(GameObject.Find("Canvas/LoginController"));
        Assert.Null(GameObject.Find("Canvas/MainMenuController"));
        Assert.False(NetManager.IsConnectToServer());
        Assert.Equal(0, StandInPlayer.ErrorCount);
    }

    [Fact]
    public void ALockedScreenIsRefusedWithItsMessage()
    {
        GameFixture.LogIn();
        // Level 1 is set after login, so the alliance screen is refused: no stage is pushed and a
        // message is shown instead.
        Common.Data.PBDatas.UserData.Level = 1;

        Show(SID.AllianceController);

        Assert.False(StageManager.HasStage(SID.AllianceController));
        // The message can sit under either canvas, so both paths are tried and the first hit is
        // used.
        var message = GameObject.Find("Canvas/MessageNormal") ?? GameObject.Find("MainCanvas/SystemMsgLayer/MessageNormal");
        Assert.NotNull(message);
        Assert.Equal("等級不足, 尚未開放", message.GetComponent<MessageNormal>().Content.text);
    }

    [Fact]
    public void ChangeWorldShowsTheWorldsIslandsAndClosesOnAPick()
    {
        GameFixture.LogIn();
        Assert.Equal(0, MapController.ThisUIData.IslandIndex);

        // Commands go through GamePlayer as text, and TextWriter.Null throws away whatever it
        // prints.
        GamePlayer.Execute("send Canvas/SubUI/MapController OpenChangeWorld", TextWriter.Null);
        StandInPlayer.Run(1f);
        GamePlayer.Execute("click \"Canvas/WorldTransport(Clone)/Pos/World1(Clone)/IslandBtn1\"", TextWriter.Null);
        StandInPlayer.Run(1f);

        Assert.Null(GameObject.Find("Canvas/WorldTransport(Clone)"));
        Assert.Equal(1, MapController.ThisUIData.IslandIndex);
        Assert.Equal(0, StandInPlayer.ErrorCount);
    }

    [Fact]
    public void StagesStackAndTheLastSceneIsRestored()
    {
        GameFixture.LogIn();

        Show(SID.FightMenuController);
        Show(SID.CityController);
        // Showing the city screen removes the fight menu from the SubUI canvas rather than keeping
        // both.
        Assert.Null(GameObject.Find("Canvas/SubUI/FightMenuController"));
        Assert.True(StageManager.HasStage(SID.CityController));
        Assert.NotNull(GameObject.Find("Canvas/SubUI/CityController"));

        // After the two stages, RestoreLastScene brings back the map screen that was showing
        // before them.
        MainControl.Instance.StartCoroutine(StageManager.RestoreLastScene());
        StandInPlayer.Run(3f);
        Assert.NotNull(GameObject.Find("Canvas/SubUI/MapController"));
        Assert.Equal(0, StandInPlayer.ErrorCount);
    }
}
