/*
 * Drives the Cross ladder and Rob screens through the game's own controllers after an offline
 * login, checking the texts, lists and data they show. Each test logs in fresh through
 * GameFixture.LogIn, clears the static RID notice, opens a screen with
 * MainMenuController.ShowTheme, then advances game time with StandInPlayer.Run so coroutines and
 * timers move. Helpers find objects by scene path, read shared UI data statics such as
 * CrossController.ThisUIData, and read the message box text that refusals and confirmations raise.
 * Several tests end by checking that StandInPlayer counted no errors.
 */
using System;
using System.IO;
using System.Linq;
using Assets.Common.Scripts.Datas.UIData;
using Common.Settings;
using Engine.Stage;
using UnityEngine;
using Xunit;

/// <summary>
/// The Cross ladder and the Rob raids, on the offline replies.
/// </summary>
[Collection("game")]
public class PvpTests
{
    /// <summary>
    /// Scene path of the Cross screen; its panels are found beneath it as "(Clone)" children.
    /// </summary>
    const string Cross = "Canvas/SubUI/CrossController";
    /// <summary>
    /// Rob panels sit under the UIPos child, while RobPointText is read on the controller object
    /// itself.
    /// </summary>
    const string Rob = "Canvas/SubUI/RobController/UIPos";

    static void LogIn()
    {
        GameFixture.LogIn();
        // The notice is a static property that outlives a boot, so handlers from an earlier test
        // are dropped here; the screens opened afterwards register their own.
        RidNotice.SetValue(null, null);
    }

    /// <summary>
    /// The notice the long poll and the chat socket raise with the RIDs whose data changed.
    /// </summary>
    static System.Reflection.PropertyInfo RidNotice
    {
        // The type is looked up by full name in CrossController's assembly; if the type or
        // property is renamed, GetType or GetProperty returns null and every caller throws.
        get { return typeof(CrossController).Assembly.GetType("Assets.Common.Scripts.RPC.RPCManagerEx").GetProperty("OnUpdateRidReceived"); }
    }

    static void Show(SID sid)
    {
        // ShowTheme is a coroutine, so it runs on MainControl; three seconds of game time let the
        // screen's requests and panels finish before the asserts.
        MainControl.Instance.StartCoroutine(MainMenuController.ShowTheme(sid));
        StandInPlayer.Run(3f);
    }

    /// <summary>
    /// Starts any coroutine and runs the given seconds, one by default; tests with a longer chain
    /// of replies pass more.
    /// </summary>
    static void Run(System.Collections.IEnumerator routine, float seconds = 1f)
    {
        MainControl.Instance.StartCoroutine(routine);
        StandInPlayer.Run(seconds);
    }

    static T Get<T>(string path) where T : Component
    {
        // GameObject.Find returns null for a missing path, so a wrong path fails here with a
        // NullReferenceException instead of an assert.
        return GameObject.Find(path).GetComponent<T>();
    }

    static string Message()
    {
        // Looks under MainCanvas's system layer first, then Canvas; returns null when neither box
        // exists, so a test can assert that no message was raised.
        var message = GameObject.Find("MainCanvas/SystemMsgLayer/MessageNormal") ?? GameObject.Find("Canvas/MessageNormal");
        return message == null ? null : message.GetComponent<MessageNormal>().Content.text;
    }

    static CrossUIData CrossData { get { return CrossController.ThisUIData; } }

    [Fact]
    public void CrossScreenShowsTheLadderTheRanksAndTheReports()
    {
        LogIn();
        Show(SID.CrossController);

        var main = Get<CrossMain>(Cross + "/CrossMain(Clone)");
        Assert.Equal("白銀", main.LadderTxt.text);
        Assert.Equal("一區", main.AreaTxt.text);
        Assert.Equal("120", main.UserRankTxt.text);
        Assert.Equal("距離下一階 2190 分", main.NextLadderTxt.text);
        Assert.Equal("第一名機器人", main.TopRankName[0].text);
        Assert.Equal("香蕉你的大俠", main.SelfRankName[2].text);
        // These 30 reports later fill the 30 rows of the report list test.
        Assert.Equal(30, CrossData.ReportInfo.ReportLists.Count);
        Assert.Equal("戰報機器人1", main.Broadcast.NameTxt.text);
        Assert.Equal(0, StandInPlayer.ErrorCount);
    }

    [Fact]
    public void CrossRankTabsLoadTheirListsAndTheRewardTiers()
    {
        LogIn();
        Show(SID.CrossController);

        Get<CrossMain>(Cross + "/CrossMain(Clone)").OnClickRank();
        StandInPlayer.Run(1f);
        var rank = Get<CrossRankUI>(Cross + "/CrossRankUI(Clone)");
        // The user list is read after opening; the total list is checked only after its tab toggle
        // is switched on.
        Assert.Equal(200, CrossData.GetRankInfo(CrossRankUpdateType.USER).Count);
        Assert.Equal("個人排名機器人200", rank.GetComponentInChildren<CrossTotalRankUI>().UserInfoObj.NameTxt.text);

        rank.TabButtons[1].IsOn = true;
        StandInPlayer.Run(1f);
        Assert.Equal(200, CrossData.GetRankInfo(CrossRankUpdateType.TOTAL).Count);
        Assert.Equal("總排名機器人1", CrossData.GetRankInfo(CrossRankUpdateType.TOTAL)[0].UserName);

        // The total reward tiers: the top three show icons, a later tier its range and the last
        // tier only its start.
        rank.TabButtons[2].IsOn = true;
        StandInPlayer.Run(1f);
        // Rows 0 to 2 are ranks 1 to 3, so row 1 is rank 2: its second icon shows and its index
        // text stays empty.
        var rows = rank.ContentPos.GetComponentsInChildren<CrossRewardInfo>().ToArray();
        Assert.Equal(5, rows.Length);
        Assert.True(rows[1].Top3RewardIcon[1].activeSelf);
        Assert.Equal(string.Empty, rows[1].RewardIndex.text);
        Assert.Equal("第 4 - 10 名", rows[3].RewardIndex.text);
        Assert.Equal("第 11 名以後", rows[4].RewardIndex.text);
        Assert.Equal(0, StandInPlayer.ErrorCount);
    }

    [Fact]
    public void CrossFindTargetStoresTheOpponentAndACancelEndsTheSearchQuietly()
    {
        LogIn();
        Show(SID.CrossController);

        Get<CrossMain>(Cross + "/CrossMain(Clone)").OnClickFind();
        StandInPlayer.Run(3f);
        Assert.Equal("別問我是誰", CrossData.CrossTarget.UserInfo.UserName);
        // The controller is still registered with StageManager after the search.
        Assert.True(StageManager.HasStage(SID.CrossController));

        // The cancel reply is status 11 (match wait timed out): no message, the callback runs.
        bool after = false;
        // Run gives one second, so the callback has to run within it for after to be true.
        Run(CrossController.GetCrossBattleTarget(false, () => after = true));
        Assert.True(after);
        Assert.Null(Message());
        Assert.Equal(0, StandInPlayer.ErrorCount);
    }

    [Fact]
    public void CrossFightFromTheFoundOpponentOpensTheBattleAndSendsItsResult()
    {
        LogIn();
        Show(SID.CrossController);

        Get<CrossMain>(Cross + "/CrossMain(Clone)").OnClickFind();
        // RunUntil waits up to 30 seconds of game time, in 0.1 s steps, for the prepare panel,
        // which replaces CrossMain.
        Assert.True(GameFixture.RunUntil(() => GameObject.Find(Cross + "/CrossPrepareInfo(Clone)") != null));
        var prepare = Get<CrossPrepareInfo>(Cross + "/CrossPrepareInfo(Clone)");
        Assert.Equal("別問我是誰", prepare.UserName.text);
        Assert.Equal("目前排名 120", prepare.UserRankTxt.text);
        Assert.Null(GameObject.Find(Cross + "/CrossMain(Clone)"));

        prepare.OnGoBattle();
        var bv = GameFixture.FightFromBattleReady();
        Assert.Equal(BattleType.PVP_CROSS, bv.BData.Type);
        Assert.Equal(CrossStep.NORMAL, CrossData.Step);

        // Two put-down moves on the main box, each given its Json argument and ten seconds to play
        // out.
        Run(bv.RunPutDownShape(Battle.Data.BattleBoxType.Main, 0, Json.Parse("{\"1\":30,\"4\":37}")), 10f);
        Run(bv.RunPutDownShape(Battle.Data.BattleBoxType.Main, 1, Json.Parse("{\"1\":32,\"4\":39}")), 10f);
        var hero = bv.BData.Teams.GetHero(bv.BData.Map.GetAllHeroOrderID()[0]);
        // The first hero in map order gets its gas set to the maximum, then its main skill runs
        // with an empty action list; 15 seconds let the fight end and its reply arrive.
        hero.Gas = hero.MaxGas;
        Run(bv.RunMainSkill(hero.OrderId, new System.Collections.Generic.List<Battle.View.IBVActionObj>()), 15f);
        // The RID191 reply settles the won fight, and the result screen shows it.
        Assert.Equal(BattleResultType.Win, bv.BData.ResultType);
        var result = UnityEngine.Object.FindObjectOfType<Battle.View.BVWinMsg>();
        Assert.NotNull(result);
        Assert.Contains(result.GetComponentsInChildren<UnityEngine.UI.Text>(), x => x.text == "天梯勝利");
        Assert.Equal(0, StandInPlayer.ErrorCount);
    }

    [Fact]
    public void CrossReportsMarkTheNewOnesReadAndOpenTheRecordTeams()
    {
        LogIn();
        Show(SID.CrossController);
        var main = Get<CrossMain>(Cross + "/CrossMain(Clone)");

        main.Broadcast.OnClickReport();
        StandInPlayer.Run(1f);
        var report = Get<CrossReportUI>(Cross + "/CrossReportUI(Clone)");
        // The rows are read from the report layout group, one per entry in ReportLists.
        var rows = report.LayoutGroup.GetComponentsInChildren<CrossReportInfoRow>().ToArray();
        Assert.Equal(30, rows.Length);
        Assert.False(main.Broadcast.ParentObj.activeSelf);

        // FindIndex returns -1 when every report is still ING, and rows[-1] would then throw, so
        // the data has to hold at least one settled report.
        var finished = CrossData.ReportInfo.ReportLists.FindIndex(x => x.BattleResult != CrossRpStatus.ING);
        rows[finished].OnClickInfo();
        StandInPlayer.Run(1f);
        var team = Get<CrossRpTeamInfoUI>(Cross + "/CrossRpTeamInfoUI(Clone)");
        Assert.Equal(CrossData.ReportInfo.ReportLists[finished].UserName, team.RpTabObj[2].NameTxt.text);
        Assert.NotNull(team.AttackPos.GetComponentInChildren<WarTeamGroup>());

        report.OnReturn();
        Assert.True(main.Broadcast.ParentObj.activeSelf);
        // The read marks are checked after OnReturn: by the time the list closes, the new flag and
        // each report's status are cleared.
        Assert.False(CrossData.ReportInfo.NewReport);
        Assert.True(CrossData.ReportInfo.ReportLists.All(x => !x.ReportStatus));
    }

    [Fact]
    public void CrossRewardsAreReadThenClaimed()
    {
        LogIn();
        Show(SID.CrossController);

        // Mode 0 only reads the reward lists; mode 1 claims them, which adds 20 gold and empties
        // the reports.
        Run(CrossController.GetCrossRewardsInfo(0));
        Assert.Equal(0, StandInPlayer.ErrorCount);
        Assert.NotEmpty(CrossData.FinalReward.TotalRankRewardList);

        int gold = Common.Data.PBDatas.UserData.Gold;
        Run(CrossController.GetCrossRewardsInfo(1));
        Assert.Equal(gold + 20, Common.Data.PBDatas.UserData.Gold);
        Assert.Empty(CrossData.ReportInfo.ReportLists);
        Assert.Equal(0, StandInPlayer.ErrorCount);
    }

    [Fact]
    public void CrossLongPollNoticesRefreshTheUserAndTheReports()
    {
        LogIn();
        Show(SID.CrossController);
        int user = 0, report = 0;
        // Each long-poll type gets a counter; the notice [112,116] below should raise each once.
        CrossData.CrossLPEvent.AddCallback(LongPollingType.CROSS_USER, x => user++);
        CrossData.CrossLPEvent.AddCallback(LongPollingType.CROSS_REPORT, x => report++);

        ((Action<Json>)RidNotice.GetValue(null))(Json.Parse("[112,116]"));
        StandInPlayer.Run(1f);

        Assert.Equal(1, user);
        Assert.Equal(1, report);
        Assert.Equal(0, StandInPlayer.ErrorCount);
    }

    [Fact]
    public void CrossScreenRedrawsOnEachStepReply()
    {
        LogIn();
        Show(SID.CrossController);

        // The first step reply finds nothing stale and redraws at once; the next, in the rewards
        // step, still fetches the rewards and opens their popup.
        Run(CrossController.GetCrossStep());
        // DebugStep picks the step the offline RID111 reply gives; Boot sets it back to NORMAL, so
        // the change does not carry into later tests.
        RID111Request.DebugStep = CrossStep.REWARDS;
        Run(CrossController.GetCrossStep());
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<CrossReceiveAwardsUI>());
        Assert.Equal(0, StandInPlayer.ErrorCount);
    }

    [Fact]
    public void CrossRequestsThatGotNoReplyAreSentAgain()
    {
        LogIn();
        // The first request of RIDs 112, 113 and 116 gets no reply. Each getter runs twice, so two
        // sends of each show that the unanswered request is sent again on the next call.
        var server = NoReplyServer.Install(112, 113, 116);
        for (int i = 0; i < 2; i++)
        {
            Run(CrossController.GetCrossUserInfo());
            Run(CrossController.GetCrossRankInfo());
            Run(CrossController.GetCrossReportInfo());
        }

        Assert.Equal(2, server.Sent.Count(request => request.GetRequestId() == 112));
        Assert.Equal(2, server.Sent.Count(request => request.GetRequestId() == 113));
        Assert.Equal(2, server.Sent.Count(request => request.GetRequestId() == 116));
    }

    [Fact]
    public void CrossLadderTiersAndAreas()
    {
        // Only the login is needed: these read the ladder settings and a static helper, with no
        // screen open.
        LogIn();

        Assert.Equal(22, PBSettingsV3.Cross.FindNextLadder(21));
        Assert.Equal(31, PBSettingsV3.Cross.FindNextLadder(25));
        Assert.Equal(-1, PBSettingsV3.Cross.FindNextLadder(55));
        Assert.Equal(5, PBSettingsV3.Cross.LadderLen(2));
        Assert.Equal("白銀 三區", PBSettingsV3.Cross[23].AreaLadderName);
        Assert.Equal(new[] { 3, 5 }, CrossController.GetLadderArea(352));
    }

    [Fact]
    public void CrossCountdownShowsTheFightTimeLeft()
    {
        LogIn();
        var count = UnityEngine.Object.FindObjectOfType<MainMenuController>().CrossCountObj;
        // Step and count are set by hand; Init and MotionComplete then show the countdown from
        // them.
        CrossData.Step = CrossStep.FIGHTING;
        CrossData.CrossCount = 90;

        count.Init();
        count.MotionComplete();
        Assert.True(count.gameObject.activeSelf);
        Assert.Equal("01:30", count.CountText.text);

        // A little over two seconds, so two whole seconds count down: 90 becomes 88, shown as
        // 01:28.
        StandInPlayer.Run(2.05f);
        Assert.Equal(88, CrossData.CrossCount);
        Assert.Equal("01:28", count.CountText.text);
        // The bar is the seconds left over a 30-minute span: 88 / 1800 ≈ 0.049.
        Assert.Equal(88f / (30 * 60), count.TimeBar.fillAmount, 3);

        CrossData.CrossCount = 0;
        // At zero the countdown hides its object within the next second.
        StandInPlayer.Run(1.05f);
        Assert.False(count.gameObject.activeSelf);
    }

    [Fact]
    public void RobScreenFetchesStepStatusAndTargetOnItsFirstVisit()
    {
        LogIn();
        Show(SID.RobController);

        var main = Get<RobMain>(Rob + "/RobMain(Clone)");
        Assert.Equal(RobStep.NORMAL, RobController.ThisUIData.Step);
        Assert.Equal("掠奪目標機器人", main.TargetNameTxt.text);
        // The points are full: no recovery countdown runs, and the points show at once.
        Assert.Equal("50", Get<RobController>("Canvas/SubUI/RobController").RobPointText.text);
        Assert.NotNull(main.DefensePos.GetComponentInChildren<TeamDefense>());
        Assert.True(main.RpBtn.interactable);
        Assert.False(RobController.ThisUIData.AfterBattleUpdate.Tag);

        // The step reply registered the long-poll notices: 155 asks for the report status.
        int status = 0;
        RobController.ThisUIData.RobEvent.AddCallback(RobDataType.ROB_RP_STATUS_UPDATE, x => status++);
        ((Action<Json>)RidNotice.GetValue(null))(Json.Parse("[155]"));
        StandInPlayer.Run(0.5f);
        Assert.Equal(1, status);
        Assert.Equal(0, StandInPlayer.ErrorCount);
    }

    [Fact]
    public void RobFindIsRefusedWithTheCodesMessage()
    {
        LogIn();
        Show(SID.RobController);

        Get<RobMain>(Rob + "/RobMain(Clone)").OnClickFind();
        StandInPlayer.Run(0.5f);

        Assert.Equal("新版戰鬥尚未串PVP,掠奪戰鬥暫不開放", Message());
    }

    [Fact]
    public void RobReportsOpenTheirDetail()
    {
        LogIn();
        Show(SID.RobController);

        Get<RobMain>(Rob + "/RobMain(Clone)").OnOpenReport();
        StandInPlayer.Run(1f);
        var rows = GameObject.Find(Rob + "/RobReportUI(Clone)").GetComponentsInChildren<RobReportInfoRow>().ToArray();
        Assert.Equal(30, rows.Length);
        // Row 0 is the first report, in the list's order.
        Assert.Equal("戰報new人1", rows[0].NameTxt.text);

        rows[0].OnClickInfo();
        StandInPlayer.Run(1f);
        Assert.Equal("掠奪目標機器人", Get<RobRpAkUI>(Rob + "/RobRpAkUI(Clone)").NameTxt.text);
        // Opening a report's detail closes the report list.
        Assert.Null(GameObject.Find(Rob + "/RobReportUI(Clone)"));
    }

    [Fact]
    public void RobLockSetsTheTargetStatusAndRefetchesTheStep()
    {
        LogIn();
        Show(SID.RobController);
        // Step is set to LOCK by hand; the step refetch that OnLock sets off brings back NORMAL.
        RobController.ThisUIData.Step = RobStep.LOCK;

        Get<RobMain>(Rob + "/RobMain(Clone)").OnLock();
        StandInPlayer.Run(0.5f);

        Assert.Equal(RobStep.NORMAL, RobController.ThisUIData.Step);
        Assert.Equal(0, StandInPlayer.ErrorCount);
    }

    [Fact]
    public void RobWhileProtectedAsksFirstAndAttackingEndsTheProtection()
    {
        LogIn();
        Show(SID.RobController);
        var status = RobController.ThisUIData.RobStatus;
        // p is set 600 seconds ahead with TimerEx.Add, which makes ProtectStatus true.
        status.SetData(Json.Parse("{\"w\":null,\"p\":" + TimerEx.Add(600) + "}"));
        Assert.True(status.ProtectStatus);
        int money = Common.Data.PBDatas.UserData.Money;

        bool found = false;
        // found is set by the callback only once the confirm box below is accepted.
        RobController.OnClickFind("", () => found = true);
        StandInPlayer.Run(0.5f);
        Assert.Equal("你在保護中，掠奪會解除保護，要繼續嗎？", Message());

        // Accepting the confirm lets the raid go on: the protection ends and one Money is spent.
        GameObject.Find("MainCanvas/SystemMsgLayer/MessageNormal").GetComponent<MessageNormal>().OnEnter();
        StandInPlayer.Run(1f);
        Assert.True(found);
        Assert.False(status.ProtectStatus);
        Assert.Equal(money - 1, Common.Data.PBDatas.UserData.Money);
        Assert.Equal(RobBattleTyp.RANDOM_TARGET, RobController.ThisUIData.RobType);
    }

    [Fact]
    public void RobWeakPeriodsLowerTheStatusAndTheirEndAsksAgain()
    {
        LogIn();
        var data = RobController.ThisUIData;
        int updates = 0;
        data.RobEvent.AddCallback(RobDataType.ROB_STATUS_UPDATE, x => updates++);

        // Two weak end times, 2 and 60 seconds ahead, give NONE; a single one 2 seconds ahead
        // gives NORMAL. Each SetData raises one status update.
        data.RobStatus.SetData(Json.Parse("{\"w\":[" + TimerEx.Add(2) + "," + TimerEx.Add(60) + "],\"p\":-1}"));
        Assert.Equal(RobWeakStatus.NONE, data.RobStatus.WeakStatus);
        Assert.False(data.RobStatus.ProtectStatus);
        data.RobStatus.SetData(Json.Parse("{\"w\":[" + TimerEx.Add(2) + "],\"p\":-1}"));
        Assert.Equal(RobWeakStatus.NORMAL, data.RobStatus.WeakStatus);
        Assert.Equal(2, updates);

        // After three seconds the 2-second weak time has passed, which raises a third update.
        StandInPlayer.Run(3f);
        Assert.Equal(3, updates);

        // With w null the status becomes DOUBLE and no weak timer is kept.
        data.RobStatus.SetData(Json.Parse("{\"w\":null,\"p\":-1}"));
        Assert.Equal(RobWeakStatus.DOUBLE, data.RobStatus.WeakStatus);
        Assert.Null(data.RobStatus.WeakTimer);
    }

    [Fact]
    public void RobCountdownShowsTheFightTimeLeft()
    {
        LogIn();
        var count = UnityEngine.Object.FindObjectOfType<MainMenuController>().RobCountObj;
        count.Init();

        // A 90-second fight timer; just over two seconds later 88 remain, shown as 01:28.
        RobController.ThisUIData.SetRobBattleTimer(90);
        StandInPlayer.Run(2.05f);
        Assert.True(count.GoRobBtn.activeSelf);
        Assert.Equal("01:28", count.CountText.text);

        // A negative time hides the go button at once, before any frame runs.
        RobController.ThisUIData.SetRobBattleTimer(-1);
        Assert.False(count.GoRobBtn.activeSelf);
    }
}
