/*
 * Drives the logged-in game through its settings, name change, GM tool, ads, pause notifications
 * and bug report flows. Each test logs in through GameFixture, acts through GamePlayer.Execute
 * commands or by calling panel handlers directly, and then advances simulated frames with
 * StandInPlayer.Run so coroutines and replies can land. Assertions read scene objects, PBDatas
 * state and PlayerPrefs, and most tests end by requiring StandInPlayer.ErrorCount to be zero.
 * NoReplyServer and a local HttpListener take the network's place where a test must see what was
 * sent, and the shared "game" collection keeps these tests from running in parallel with others
 * that use the same scene.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Common.Data;
using Engine.AudioV2;
using UnityEngine;
using Xunit;

[Collection("game")]
public class ServicesTests
{
    /// <summary>
    /// Sends the main menu's settings click and runs one second of frames so the panel exists
    /// before it is looked up; the result is null if no SettingPanel has appeared by then.
    /// </summary>
    static SettingPanel OpenSettings()
    {
        GamePlayer.Execute("send Canvas/MainMenuController OnClickSettingBtn", TextWriter.Null);
        StandInPlayer.Run(1f);
        return Object.FindObjectOfType<SettingPanel>();
    }

    /// <summary>
    /// Returns the text of the open MessageNormal dialog, or null when none is open.
    /// </summary>
    static string Message()
    {
        var message = Object.FindObjectOfType<MessageNormal>();
        return message == null ? null : message.Content.text;
    }

    [Fact]
    public void TheSettingsAreKeptInPlayerPrefs()
    {
        GameFixture.LogIn();
        var panel = OpenSettings();
        // Both settings start on in the logged-in state, so the later asserts can only pass if the
        // changes below flipped them.
        Assert.True(panel.IsFullStaminaToggle.isOn);
        Assert.True(AudioManagerV2.MusicOn);

        // Turns the stamina toggle off and switches music off, then closes and reopens the panel,
        // so the second set of asserts reads the state the panel is given after the changes were
        // made.
        panel.OnStaminaToggle(false);
        panel.OnSwitchMusic();
        panel.OnClose();
        StandInPlayer.Run(0.5f);
        panel = OpenSettings();

        Assert.False(panel.IsFullStaminaToggle.isOn);
        // The spring toggle was never touched and must still be on; only the stamina key holds
        // "0".
        Assert.True(panel.IsFullSpringToggle.isOn);
        Assert.Equal("0", PlayerPrefs.GetString(PlayerPrefsName.StaminaOn));
        Assert.False(AudioManagerV2.MusicOn);
        // Music was switched off and sound was left on, and their switch knobs sit at the mirrored
        // x positions -38 and 38.
        Assert.Equal(-38, panel.TransMusic.localPosition.x);
        Assert.Equal(38, panel.TransSound.localPosition.x);
        Assert.Equal(0, StandInPlayer.ErrorCount);
    }

    /// <summary>
    /// Shared by both name-change tests: it logs in, presses the settings panel's change-name
    /// button and waits half a second for the panel.
    /// </summary>
    static ChangeNamePanel OpenChangeName()
    {
        GameFixture.LogIn();
        OpenSettings().OnClickChangeName();
        StandInPlayer.Run(0.5f);
        return Object.FindObjectOfType<ChangeNamePanel>();
    }

    /// <summary>
    /// Feeds the text through the input field's change handler rather than setting it directly, so
    /// whatever that handler does to the text applies; the name-change test types a space that the
    /// saved name no longer has.
    /// </summary>
    static void Type(ChangeNamePanel panel, string name)
    {
        panel.InputNameObj.OnInputChange(name);
    }

    [Fact]
    public void TheBuildingStatusIsAskedAgainAfterARequestThatGotNoReply()
    {
        GameFixture.LogIn();
        // Sent records every request the game makes, and because none is answered, the second call
        // must send again rather than wait on the first.
        var server = NoReplyServer.Install(691);
        AllBuildStatus.RequestSingleRequest(UpdateBuildStatusType.MAIL);
        StandInPlayer.Run(1f);
        AllBuildStatus.RequestSingleRequest(UpdateBuildStatusType.MAIL);
        StandInPlayer.Run(1f);

        // Two identical ids show that the repeated call was sent a second time instead of being
        // dropped as still pending.
        Assert.Equal(new List<int> { 691, 691 }, server.Sent.ConvertAll(request => request.GetRequestId()));
    }

    [Fact]
    public void ThePlayerChangesName()
    {
        var panel = OpenChangeName();
        // FreeText is active while the user data still marks the first name change, a flag this
        // test later sees cleared.
        Assert.True(panel.FreeText.activeSelf);

        Type(panel, "新 名字");
        // Checking brings up a confirmation message; pressing its enter sends the change, and one
        // second of frames lets UserData update and the panel close.
        panel.OnCheckNickName();
        StandInPlayer.Run(0.5f);
        Assert.Equal("第一次修改名稱免費，要修改嗎？", Message());
        Object.FindObjectOfType<MessageNormal>().OnEnter();
        StandInPlayer.Run(1f);

        // The typed "新 名字" is saved as "新名字", without the space.
        Assert.Equal("新名字", PBDatas.UserData.NickName);
        Assert.False(PBDatas.UserData.IsFirstChangeName);
        Assert.Equal("名稱修改成功", Message());
        Assert.Null(Object.FindObjectOfType<ChangeNamePanel>());
        Assert.Equal(0, StandInPlayer.ErrorCount);
    }

    [Fact]
    public void ANameChangeIsRefusedWithTheCodesMessage()
    {
        var panel = OpenChangeName();

        // Each check sets AlertText at once, with no frames run: first for blank input, then for
        // the current name, then for a name that fails the next rule.
        Type(panel, "  ");
        panel.OnCheckNickName();
        Assert.Equal("請輸入名稱", panel.AlertText.text);
        Type(panel, "測試玩家");
        panel.OnCheckNickName();
        Assert.Equal("名稱與目前相同", panel.AlertText.text);
        Type(panel, "笨蛋王");
        panel.OnCheckNickName();
        Assert.Equal("名稱需為 2 到 8 個字", panel.AlertText.text);
        // With the free first change cleared and only 99 gold, an otherwise valid name is refused
        // on cost.
        PBDatas.UserData.IsFirstChangeName = false;
        PBDatas.UserData.Gold = 99;
        Type(panel, "新名字");
        panel.OnCheckNickName();
        Assert.Equal("金錢不足", panel.AlertText.text);
        // After half a second the nickname is still the fixture's, so none of the refused checks
        // changed it.
        StandInPlayer.Run(0.5f);
        Assert.Equal("測試玩家", PBDatas.UserData.NickName);
    }

    [Fact]
    public void TheGmToolPanelCallsTheServer()
    {
        GameFixture.LogIn();
        // GM mode is set in the login data before the long press that opens the tool panel.
        PBDatas.LoginData.IsGmMode = true;

        GamePlayer.Execute("send Canvas/MainMenuController OnLongPressSettingBtn", TextWriter.Null);
        StandInPlayer.Run(0.5f);
        var tool = Object.FindObjectOfType<ToolPanel>();
        Assert.Equal("FeedBack: ABCDEFG", tool._feedBackText.text);
        // The call's result is appended to the existing feedback text, as the expected string
        // shows.
        tool.OnClickCall();
        StandInPlayer.Run(0.5f);

        Assert.Equal("FeedBack: ABCDEFG   成功", tool._feedBackText.text);
        Assert.Equal(0, StandInPlayer.ErrorCount);
    }

    [Fact]
    public void TheAdsButtonStaysHiddenWhileNoAdIsReady()
    {
        GameFixture.LogIn();
        // ShowTheme is a coroutine, so it runs on MainControl with three seconds of frames to load
        // the city screen.
        MainControl.Instance.StartCoroutine(MainMenuController.ShowTheme(SID.CityController));
        StandInPlayer.Run(3f);
        var ads = GameObject.Find("Canvas/SubUI/CityController").GetComponent<CityController>().AdsBtn;
        // The day's count from the login (RID480) comes with a cooldown.
        Assert.False(PBDatas.UserData.AdsOpen);

        // Twenty seconds of frames let the cooldown run out; after that AdsOpen is true and the
        // count reads 6, yet the button stays hidden.
        StandInPlayer.Run(20f);
        Assert.True(PBDatas.UserData.AdsOpen);
        Assert.Equal("6", ads.AdsCountTxt.text);
        Assert.False(ads.gameObject.activeSelf);

        // Asking for a reward goes through a confirm dialog, and pressing its enter brings up the
        // used-up message checked below.
        ads.ShowRewardCheck();
        StandInPlayer.Run(0.5f);
        Object.FindObjectOfType<MessageNormal>().OnEnter();
        StandInPlayer.Run(0.5f);
        Assert.Equal("今天的廣告次數已用完", Message());
        Assert.Equal(0, StandInPlayer.ErrorCount);
    }

    // The game to the background and back, as the start's pause and resume commands do it.
    static List<LocalNotificationManager.LocalNotification> Pause()
    {
        LocalNotificationManager.Init();
        GamePlayer.Execute("pause", TextWriter.Null);
        GamePlayer.Execute("resume", TextWriter.Null);
        // Copies the notification list, so a later pause cannot change the list an earlier call
        // returned.
        return new List<LocalNotificationManager.LocalNotification>(LocalNotificationManager.Notifications);
    }

    [Fact]
    public void PausingSchedulesTheSpringNotificationsAtNoonAndEightAsTheTogglesAllow()
    {
        GameFixture.LogIn();

        var scheduled = Pause();
        // Seconds is the delay until a notification fires, and both spring notifications must fire
        // within the next day.
        var noon = scheduled.Find(n => n.Title == "溫泉開放了" && n.Content == "中午的溫泉開放了。").Seconds;
        var evening = scheduled.Find(n => n.Title == "溫泉開放了" && n.Content == "晚上的溫泉開放了。").Seconds;
        Assert.InRange(noon, 1, 86400);
        Assert.InRange(evening, 1, 86400);
        // The double modulo keeps the gap positive when the evening notice comes before noon: noon
        // 80000 and evening 22400 give -57600 % 86400 = -57600, then +86400 = 28800, then % 86400
        // = 28800, which is eight hours, with one second allowed either side.
        Assert.InRange(((evening - noon) % 86400 + 86400) % 86400, 8 * 3600 - 1, 8 * 3600 + 1);

        // With both toggles stored as "0", the next pause must schedule no spring notice and no
        // full-stamina notice.
        PlayerPrefs.SetString(PlayerPrefsName.SpringOn, "0");
        PlayerPrefs.SetString(PlayerPrefsName.StaminaOn, "0");
        scheduled = Pause();
        Assert.DoesNotContain(scheduled, n => n.Title == "溫泉開放了" || n.Title == "體力已滿");
        Assert.Equal(0, StandInPlayer.ErrorCount);
    }

    [Fact]
    public async Task TheLogViewersSendPostsTheBugReportToThisMachine()
    {
        GameFixture.LogIn();
        // GAME_HOST (default 127.0.0.1) points the report's host at this machine.
        using var listener = new HttpListener();
        // The listener is started and GetContextAsync is taken before the bug is sent, so the
        // incoming post has somewhere to land.
        listener.Prefixes.Add("http://127.0.0.1:8080/");
        listener.Start();
        var post = listener.GetContextAsync();
        var logs = new List<string>();
        // Collects every log message so the reporter's result line can be found.
        System.Action<string, string, LogType> listen = (message, stack, type) => logs.Add(message);
        StandInPlayer.LogReceived += listen;
        var reporter = Reporter.Instance;
        // Logs an error so Reporter holds an entry that can be selected by its condition text.
        Debug.LogError("壞掉了");

        GamePlayer.Execute("send Reporter SelectLog " + reporter.logs.FindIndex(l => l.condition == "壞掉了"), TextWriter.Null);
        GamePlayer.Execute("send Reporter SendBug", TextWriter.Null);
        // RunUntil advances frames while each check waits 10 ms on the pending post, which gives
        // the game frames in which to make its request.
        Assert.True(GameFixture.RunUntil(() => post.Wait(10), 200f));
        var context = await post;
        var request = context.Request;
        Assert.Equal("POST", request.HttpMethod);
        Assert.Equal("/SBMobile/apps/SB/bug_report/report.php", request.Url.AbsolutePath);
        Assert.Contains("壞掉了", new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd());
        // Replies with the body "7", which the game then reports as the success id.
        context.Response.OutputStream.Write(Encoding.UTF8.GetBytes("7"));
        context.Response.Close();
        // Frames run while this machine's network answers.
        Assert.True(GameFixture.RunUntil(() =>
        {
            System.Threading.Thread.Sleep(10);
            // Any line with the report prefix ends the wait, whether it reports success or
            // failure, so a failure shows up in the asserts below instead of as a timeout.
            return logs.Exists(m => m.StartsWith("[回報錯誤"));
        }, 200f));
        StandInPlayer.LogReceived -= listen;

        Assert.Contains("[回報錯誤成功:7]", logs);
        // The id from the response is both logged and kept in LastSuccessId.
        Assert.Equal(7, CyrevioBugReport.LastSuccessId);
        Assert.True(reporter.show);
    }
}
