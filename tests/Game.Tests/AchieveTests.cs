/*
 * Drives achievement lock panels through the game's own UI and checks the data they change. Each
 * test logs in, then opens a panel, either from the inn's hero item or directly with
 * AchieveCommonLockPanel.addObject. It picks a condition row with Condition, clicks it and
 * advances frames with StandInPlayer.Run. It then asserts on PBDatas, the stage stack or captured
 * log lines.
 */
using System.Collections.Generic;
using System.IO;
using Common.Data;
using Engine.Stage;
using UnityEngine;
using Xunit;

[Collection("game")]
public class AchieveTests
{
    /// <summary>
    /// Condition rows are children named "item [n]" under ItemContainer, counted from 0, so index 1
    /// is the second row.
    /// </summary>
    static AchieveUnlock Condition(GameObject panel, int index)
    {
        return panel.transform.Find("ItemContainer/item [" + index + "]").GetComponent<AchieveUnlock>();
    }

    [Fact]
    public void AnAchievementLockIsOpenedWithResources()
    {
        GameFixture.LogIn();
        // The inn's locked hero (piece p2) opens its lock panel: achievement 8.
        GameFixture.ClickJigsawPiece(2);
        StandInPlayer.Run(3f);
        GameObject.Find("Canvas/SubUI/JigsawController/FootholdInnlPanel(Clone)/LayoutGroup/itemContainer/item [1]").GetComponent<FootholdInnlItem>().OnClickAchieveInfo();
        StandInPlayer.Run(0.5f);
        var panel = Object.FindObjectOfType<AchieveCommonLockPanel>().gameObject;
        var spend = Condition(panel, 1);
        Assert.StartsWith("消耗 10 個苔光石 (", spend.ConditionText2.text);
        Assert.True(spend.ResourceBtn.interactable);
        // Condition 1 of achievement 8 must still be unmet here, or the later true would prove
        // nothing.
        Assert.False(PBDatas.AchieveData.GetAchieveStatus(8, 1));
        // Money is read just before the click, so the test checks a drop of exactly 10 whatever
        // the account starts with.
        var money = PBDatas.UserData.Money;
        spend.OnClickResource();
        StandInPlayer.Run(1f);

        Assert.True(PBDatas.AchieveData.GetAchieveStatus(8, 1));
        Assert.Equal(money - 10, PBDatas.UserData.Money);
        Assert.False(spend.ResourceBtn.gameObject.activeSelf);
        Assert.Equal(0, StandInPlayer.ErrorCount);
    }

    [Fact]
    public void AnAchievementGoesToItsScreen()
    {
        GameFixture.LogIn();

        // Opening the panel with addObject skips the jigsaw and inn steps; both tests here pass
        // null as the second argument.
        var panel = AchieveCommonLockPanel.addObject(8, null);
        StandInPlayer.Run(0.5f);
        var enhance = Condition(panel, 0);
        Assert.True(enhance.GoTarget.activeSelf);
        Assert.StartsWith("強化武將 10 次", enhance.ConditionText.text);
        enhance.OnClickToTarget();
        StandInPlayer.Run(3f);

        Assert.Null(Object.FindObjectOfType<AchieveCommonLockPanel>());
        Assert.True(StageManager.HasStage(SID.EnhanceController));
    }

    [Fact]
    public void AnAchievementLinkOpensItsAddressAndTellsTheServer()
    {
        GameFixture.LogIn();
        var logs = new List<string>();
        System.Action<string, string, LogType> listen = (message, stack, type) => logs.Add(message);
        // The listener is removed right after the click's frames, so only messages from opening
        // the panel and following the link are collected.
        StandInPlayer.LogReceived += listen;

        var panel = AchieveCommonLockPanel.addObject(56, null);
        StandInPlayer.Run(0.5f);
        Condition(panel, 0).OnClickToTarget();
        StandInPlayer.Run(1f);
        StandInPlayer.LogReceived -= listen;

        Assert.Contains("Application.OpenURL: https://www.example.com/event", logs);
        // The click also sends a request (RID 68), whose reply must come back with status 0.
        Assert.Contains(logs, m => m.StartsWith("收到Rid[68]回傳資料 status : 0"));
        Assert.Equal(0, StandInPlayer.ErrorCount);
    }
}
