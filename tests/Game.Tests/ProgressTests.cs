/*
 * Tests the progress screens of a logged-in game: claiming, filtering and sorting daily tasks, the
 * guide mission, buying a missed login day, the login calendar's day states and the recruit
 * countdown. Each test works through the screen's own handlers and lets the game run for a while.
 * It then checks both the texts on screen and the PBDatas models behind them, such as the user's
 * gold and the task and login-reward data. Every test ends, where it checks at all, on
 * StandInPlayer reporting no errors.
 */
using System.IO;
using Common.Data;
using Common.GameDatas;
using UnityEngine;
using Xunit;

[Collection("game")]
public class ProgressTests
{
    /// <summary>
    /// Logs in and asks the map screen to open its daily-task panel. Then it returns the first
    /// DailyTaskPanel found in the scene, which is taken to be the one just opened.
    /// </summary>
    static DailyTaskPanel OpenDailyTasks()
    {
        GameFixture.LogIn();
        GamePlayer.Execute("send Canvas/SubUI/MapController OpenDailyTask", TextWriter.Null);
        StandInPlayer.Run(1f);
        return Object.FindObjectOfType<DailyTaskPanel>();
    }

    /// <summary>
    /// Rows of the scroll list are children named "item [index]", so this finds a row by its place
    /// in the list, not by task.
    /// </summary>
    static DailyTaskItem Task(DailyTaskPanel panel, int index)
    {
        return panel._ScrollRect.itemContainer.transform.Find("item [" + index + "]").GetComponent<DailyTaskItem>();
    }

    [Fact]
    public void ADailyTaskIsClaimed()
    {
        var panel = OpenDailyTasks();
        // Twelve tasks are listed before the claim, and only the first shows its receive button.
        Assert.Equal(12, panel._ScrollRect.itemCount);
        var task = Task(panel, 0);
        Assert.Equal("每日任務 11", task.TitleTxt.text);
        Assert.True(task.ReceiveBtn.gameObject.activeSelf);
        Assert.False(Task(panel, 1).ReceiveBtn.gameObject.activeSelf);

        var gold = PBDatas.UserData.Gold;
        task.OnReceiveBtn();
        StandInPlayer.Run(1f);

        // The claim takes the row out and adds 500 gold. It also leaves no claimable task, and the
        // row now at the top is a different task.
        Assert.Equal(11, panel._ScrollRect.itemCount);
        Assert.Equal(gold + 500, PBDatas.UserData.Gold);
        Assert.Equal(0, PBDatas.DailyTaskData.CavReceiveCount);
        Assert.NotEqual("每日任務 11", Task(panel, 0).TitleTxt.text);
        Assert.Equal(0, StandInPlayer.ErrorCount);
    }

    [Fact]
    public void DailyTasksAreFiltered()
    {
        var panel = OpenDailyTasks();

        // Filter 2 is passed as a raw number and shows six tasks, all activity ones. DAY shows the
        // six others, and ALL brings back all twelve.
        panel.OnClickFilter(2);
        Assert.Equal(6, panel._ScrollRect.itemCount);
        Assert.All(PBDatas.DailyTaskData.TempList, t => Assert.True(t.IsActivity));
        Assert.Equal("活動", panel.FilterTitleTxt.text);
        panel.OnClickFilter((int)DailyTaskType.DAY);
        Assert.Equal(6, panel._ScrollRect.itemCount);
        Assert.All(PBDatas.DailyTaskData.TempList, t => Assert.False(t.IsActivity));
        Assert.Equal("每日", panel.FilterTitleTxt.text);
        panel.OnClickFilter((int)DailyTaskType.ALL);
        Assert.Equal(12, panel._ScrollRect.itemCount);
        Assert.Equal(0, StandInPlayer.ErrorCount);
    }

    [Fact]
    public void AGuideMissionIsClaimedAndTheNextOneShown()
    {
        GameFixture.LogIn();
        GamePlayer.Execute("send Canvas/SubUI/MapController OnGuideMission", TextWriter.Null);
        StandInPlayer.Run(1f);
        var mission = Object.FindObjectOfType<MapGuideMission>();
        // The mission starts at full progress, so it can be claimed. The claim adds one gold and
        // shows the next mission at 0/10 with its button hidden.
        Assert.Equal("10/10", mission.TxtProgress.text);
        var gold = PBDatas.UserData.Gold;

        mission.OnClickReceive();
        StandInPlayer.Run(1f);

        Assert.Equal(gold + 1, PBDatas.UserData.Gold);
        Assert.True(mission.gameObject.activeSelf);
        Assert.Equal("0/10", mission.TxtProgress.text);
        Assert.False(mission.BtnReceive.gameObject.activeSelf);
        Assert.Equal(0, StandInPlayer.ErrorCount);
    }

    [Fact]
    public void AMissedLoginDayIsBought()
    {
        GameFixture.LogIn();
        MainControl.Instance.StartCoroutine(MainMenuController.ShowTheme(SID.CityController));
        StandInPlayer.Run(3f);
        GamePlayer.Execute("send Canvas/SubUI/CityController OpenLoginReward", TextWriter.Null);
        StandInPlayer.Run(1f);
        var panel = Object.FindObjectOfType<LoginRewardPanel>();
        Assert.NotNull(panel);
        // The progress text is built from HaveReceiveDay, so the count is read first instead of
        // being assumed.
        var got = PBDatas.LoginRewardData.HaveReceiveDay;
        Assert.Equal("已簽到 " + got + " 天", panel.PrograssTxt.text);

        panel.OnBuy();
        StandInPlayer.Run(0.5f);
        // OnBuy asks for confirmation and names the next day, got + 1. OnEnter on that message
        // accepts the purchase.
        Assert.Equal("花費 10 苔光石 補簽第 " + (got + 1) + " 天嗎？", Object.FindObjectOfType<MessageNormal>().Content.text);
        Object.FindObjectOfType<MessageNormal>().OnEnter();
        StandInPlayer.Run(1f);

        Assert.InRange(PBDatas.LoginRewardData.HaveReceiveDay, 4, 6);
        Assert.Equal(0, StandInPlayer.ErrorCount);
    }

    [Fact]
    public void DailyTasksAreSortedClaimableFirstThenByTime()
    {
        GameFixture.LogIn();
        var data = PBDatas.DailyTaskData;

        // SortList puts claimable tasks first. The loop then checks every neighbouring pair,
        // ordered by status and, within one status, by rising time stamp.
        data.SortList();

        var list = data.TempList;
        Assert.Equal(DailyTaskStatus.Receive, list[0].TaskStatus);
        for (int i = 1; i < list.Count; i++)
        {
            Assert.True(list[i - 1].TaskStatus < list[i].TaskStatus
                || list[i - 1].TaskStatus == list[i].TaskStatus && list[i - 1].TimeStamp <= list[i].TimeStamp);
        }
        // With FilterType None no task matches, so the sorted list comes out empty.
        data.FilterType = DailyTaskType.None;
        data.SortList();
        Assert.Empty(data.TempList);
    }

    [Fact]
    public void TheLoginCalendarMarksGotMissingAndComingDays()
    {
        GameFixture.LogIn();
        var data = PBDatas.LoginRewardData;

        // With this data, day 3 reads as got, days 4 and 6 as missing, day 7 as not yet, and three
        // days count as complete. Buying back day 5 makes it got and raises the count to four, and
        // the month is still not complete up to today.
        data.SetData(Json.Parse("{\"id\":201609,\"d\":6,\"time\":100,\"g\":3}"));
        Assert.Equal(LoginRewardStatus.GOT, data.GetStatusByDate(3));
        Assert.Equal(LoginRewardStatus.MISSING, data.GetStatusByDate(4));
        Assert.Equal(LoginRewardStatus.MISSING, data.GetStatusByDate(6));
        Assert.Equal(LoginRewardStatus.NOT_YET, data.GetStatusByDate(7));
        Assert.Equal(3, data.GetCompleteAmount);
        data.RemoveMissDayFromList(5);
        Assert.Equal(LoginRewardStatus.GOT, data.GetStatusByDate(5));
        Assert.Equal(4, data.GetCompleteAmount);
        Assert.False(data.IsCompleteTillCurrentDay);

        // A second data set gives 28 complete days, which is enough for both IsComplete and
        // IsCompleteTillCurrentDay.
        data.SetData(Json.Parse("{\"id\":201609,\"d\":31,\"time\":100,\"g\":28}"));
        Assert.Equal(28, data.GetCompleteAmount);
        Assert.True(data.IsComplete);
        Assert.True(data.IsCompleteTillCurrentDay);
    }

    [Fact]
    public void TheRecruitCountdownShowsTheTimeLeft()
    {
        GameFixture.LogIn();
        // After the click on piece 3, the recruit panel is looked up. Its seconds are matched with
        // \d\d because they change while time runs.
        GameFixture.ClickJigsawPiece(3);
        StandInPlayer.Run(4f);
        var recruit = Object.FindObjectOfType<FootholdRecruitPanel>();
        Assert.Matches(@"^00:00:\d\d後獲得1單位招募資源$", recruit.CountTimeTxt.text);
        Assert.Equal(0, StandInPlayer.ErrorCount);
    }
}
