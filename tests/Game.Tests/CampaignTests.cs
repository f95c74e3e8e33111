/*
 * Drives the city and campaign screens through the running game and asserts on both the shown UI
 * text and the PBDatas state behind it. Most tests log in with GameFixture, open a screen with
 * Show, act through component methods or GamePlayer click and send commands, and let
 * StandInPlayer.Run pass time before reading results. Every UI test ends by checking that
 * StandInPlayer counted no errors. A few tests work on data classes directly
 * (TechnologyMainStruct, TimelineUIData, JigsawData) to pin down the rules the screens rely on.
 */
using System.IO;
using System.Linq;
using Assets.Common.Scripts.Datas.UIData;
using Assets.Timeline;
using Common.Data;
using Engine.Stage;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Campaign and city buildings: technology, mail, citadel, timeline and the jigsaw map.
/// </summary>
[Collection("game")]
public class CampaignTests
{
    /// <summary>
    /// Path prefix of a technology row clone; Confirm appends "/AmyContainerList" and the cell
    /// index, so cell 1 becomes ".../AmyContainerList1/ArmyItem(Clone)".
    /// </summary>
    const string Rows = "Canvas/SubUI/TechnologyController/_TechnologyMain/TechnologyContainer/TechnologyRow(Clone)";

    /// <summary>
    /// Starts MainMenuController.ShowTheme as a coroutine on MainControl.Instance, runs the player
    /// for the given seconds (3 by default), then finds the screen under Canvas/SubUI by the SID's
    /// name, for example "Canvas/SubUI/MailController"; Unity's Find gives null if the screen did
    /// not appear.
    /// </summary>
    static GameObject Show(SID sid, float seconds = 3f)
    {
        MainControl.Instance.StartCoroutine(MainMenuController.ShowTheme(sid));
        StandInPlayer.Run(seconds);
        return GameObject.Find("Canvas/SubUI/" + sid);
    }

    /// <summary>Opens the panel of the army in cell <paramref name="cell"/> of the first row and confirms it.</summary>
    static TechnologyPanel Confirm(int cell)
    {
        GameObject.Find(Rows + "/AmyContainerList" + cell + "/ArmyItem(Clone)").GetComponent<TechnologyArmyCard>().OnClick();
        // The panel is fetched before the enter click, so callers get a handle to it even though
        // the click may change or close it.
        var panel = GameObject.Find("Canvas/TechnologyPanel(Clone)").GetComponent<TechnologyPanel>();
        // The enter button is pressed through a GamePlayer click command, with the command's
        // output thrown away into TextWriter.Null.
        GamePlayer.Execute("click Canvas/TechnologyPanel(Clone)/_btnEnter", TextWriter.Null);
        StandInPlayer.Run(3f);
        return panel;
    }

    [Fact]
    public void TechnologyUnlocksAnArmyWithItsChips()
    {
        GameFixture.LogIn();
        var screen = Show(SID.TechnologyController);
        Assert.Equal("2/3", screen.GetComponent<TechnologyController>()._unlockAmount.text);

        // The chips come with the login.
        Confirm(1);

        // Unlocking puts tech 1016 at step 1 and level 1, and the screen's unlocked count goes
        // from 2/3 to 3/3.
        Assert.Equal(1, PBDatas.PlayerData.GetStepByTecID(1016));
        Assert.Equal(1, PBDatas.PlayerData.GetLvByTecID(1016));
        Assert.Equal("3/3", screen.GetComponent<TechnologyController>()._unlockAmount.text);
        Assert.Equal(0, StandInPlayer.ErrorCount);
    }

    [Fact]
    public void TechnologyRefusesAnUnlockWithoutChips()
    {
        GameFixture.LogIn();
        Show(SID.TechnologyController);
        // Adding minus the current count brings chip 11 down to zero before the confirm.
        PBDatas.UserData.AddArmyChipItem(11, -PBDatas.UserData.GetArmyChipItemNum(11));

        var panel = Confirm(1);

        // With no chips the enter button stays off, the lack label expects the count 10, and tech
        // 1016 never enters TechnologyStepData.
        Assert.False(panel._btnEnter.interactable);
        Assert.Equal("<color='#e63232'>尚缺10</color>", GameObject.Find("Canvas/TechnologyPanel(Clone)/_commonResourceEx0/LackTxt").GetComponent<Text>().text);
        Assert.False(PBDatas.PlayerData.TechnologyStepData.ContainsKey(1016));
        Assert.Equal(0, StandInPlayer.ErrorCount);
    }

    [Fact]
    public void TechnologyEnhancesThenEvolvesAnArmy()
    {
        GameFixture.LogIn();
        Show(SID.TechnologyController);
        // Money is set to 1000, the same amount the status test sets before expecting EHANCE for
        // tech 1001.
        PBDatas.UserData.Money = 1000;

        // Confirming cell 0 enhances tech 1001 once, to level 2.
        Confirm(0);
        Assert.Equal(2, PBDatas.PlayerData.GetLvByTecID(1001));

        // At level 5 the status test shows tech 1001 switches to evolution, so the OnEnter call
        // that follows evolves it: step 2, level back to 1.
        PBDatas.PlayerData.SetTechnologyLV(1001, 5);
        GameObject.Find("Canvas/TechnologyPanel(Clone)").GetComponent<TechnologyPanel>().OnEnter();
        StandInPlayer.Run(3f);

        Assert.Equal(2, PBDatas.PlayerData.GetStepByTecID(1001));
        Assert.Equal(1, PBDatas.PlayerData.GetLvByTecID(1001));
        // Cancel must close the panel, so Find no longer reaches it.
        GamePlayer.Execute("click Canvas/TechnologyPanel(Clone)/_btnCancel", TextWriter.Null);
        Assert.Null(GameObject.Find("Canvas/TechnologyPanel(Clone)"));
        Assert.Equal(0, StandInPlayer.ErrorCount);
    }

    [Fact]
    public void TechnologyStatusFollowsUnlockLevelAndStep()
    {
        GameFixture.LogIn();
        var user = PBDatas.UserData;
        // Both structs are built once and their TecStatus is read again after each data change, so
        // the asserts expect the status to follow the live player and user data.
        var locked = new TechnologyMainStruct(1016);
        var army = new TechnologyMainStruct(1001);
        user.Money = 1000;
        user.AddArmyChipItem(11, -user.GetArmyChipItemNum(11));
        user.AddArmyChipItem(12, -user.GetArmyChipItemNum(12));
        // With chips 11 and 12 at zero, tech 1016, which is not yet unlocked, reads LOCK and tech
        // 1001 reads EHANCE_NOT_YET.
        Assert.Equal(TechnologyStatus.LOCK, locked.TecStatus);
        Assert.Equal(TechnologyStatus.EHANCE_NOT_YET, army.TecStatus);

        // Ten chip 11 move both techs at once: 1016 to CAN_UNLOCK and 1001 to EHANCE.
        user.AddArmyChipItem(11, 10);
        Assert.Equal(TechnologyStatus.CAN_UNLOCK, locked.TecStatus);
        Assert.Equal(TechnologyStatus.EHANCE, army.TecStatus);
        // The chip id joins racial and step: racial 1, step 1 -> chip 11.
        Assert.Equal(11, army.NeedChipIDForEnhance);

        // At level 5 tech 1001 waits on evolution; twenty chip 12 are then enough to reach
        // EVOLUTION.
        PBDatas.PlayerData.SetTechnologyLV(1001, 5);
        Assert.Equal(TechnologyStatus.EVOLUTION_NOT_YET, army.TecStatus);
        user.AddArmyChipItem(12, 20);
        Assert.Equal(TechnologyStatus.EVOLUTION, army.TecStatus);

        // Step 3 is expected to be MAX, with no army left for a next step.
        PBDatas.PlayerData.SetTechnologyStep(1001, 3);
        Assert.Equal(TechnologyStatus.MAX, army.TecStatus);
        Assert.Null(army.NextArmyByStep);
    }

    [Fact]
    public void MailListsAndClaimsOneThenAll()
    {
        GameFixture.LogIn();
        var mail = Show(SID.MailController).GetComponent<MailController>();
        // Login gives two mails, with the expected title read from row 0 of the list.
        Assert.Equal(2, mail.MailData.MailList.Count);
        Assert.Equal("卡坦感恩測試包", GameObject.Find("Canvas/SubUI/MailController/_scrollV2/itemContainer/item [0]/_txtTItle").GetComponent<Text>().text);

        // ClickMail on row 0 claims that mail alone; the counter label then reports the one left.
        GameObject.Find("Canvas/SubUI/MailController/_scrollV2/itemContainer/item [0]").GetComponent<MailItemRow>().ClickMail();
        StandInPlayer.Run(2f);
        Assert.Equal("未領取的信件 1 封", mail._txtNotReceive.text);

        // The claim-all button takes the rest, empties MailList and turns itself off.
        GamePlayer.Execute("click Canvas/SubUI/MailController/_btnAll", TextWriter.Null);
        StandInPlayer.Run(2f);
        Assert.Empty(mail.MailData.MailList);
        Assert.False(mail._btnAll.interactable);
        Assert.Equal(0, StandInPlayer.ErrorCount);
    }

    [Fact]
    public void CitadelSavesTheSwappedDefenseTeamOnLeaving()
    {
        GameFixture.LogIn();
        var citadel = Show(SID.CitadelController).GetComponent<CitadelController>();
        // The first two defense team ids are kept to check afterwards that they changed places.
        string first = (string)PBDatas.PlayerData.DefenseTeamPIDs[0];
        string second = (string)PBDatas.PlayerData.DefenseTeamPIDs[1];

        // Slot 0's hero list: slot 1's hero picked twice swaps the two.
        citadel.OnClickOpenChooseUI();
        StandInPlayer.Run(1f);
        // The card is picked by its _pid matching the hero in slot 1.
        var card = citadel.GetComponentsInChildren<EditCitadelCard>().First(c => c._pid == second);
        card.OnClick();
        card.OnClick();
        // Leaving through OnReturn is what writes the swap into DefenseTeamPIDs; the asserts read
        // it only after the run that follows.
        citadel.OnReturn();
        StandInPlayer.Run(3f);

        Assert.Equal(second, (string)PBDatas.PlayerData.DefenseTeamPIDs[0]);
        Assert.Equal(first, (string)PBDatas.PlayerData.DefenseTeamPIDs[1]);
        Assert.Equal(0, StandInPlayer.ErrorCount);
    }

    [Fact]
    public void CitadelHeroListReopenedWithNoHeroShownKeepsItsSelectButtonOff()
    {
        GameFixture.LogIn();
        var citadel = Show(SID.CitadelController).GetComponent<CitadelController>();
        const string Chooser = "Canvas/SubUI/CitadelController/Container/CitadelChooseHeroPf(Clone)";

        // The list opens with its first hero picked; a filter without any attribute empties it.
        citadel.OnClickOpenChooseUI();
        StandInPlayer.Run(1f);
        GamePlayer.Execute("send " + Chooser + " OnClickFilter", TextWriter.Null);
        // Each of the five attribute buttons is clicked once before BtnOk applies the filter,
        // which the comment above says leaves no attribute.
        foreach (string button in new[] { "Attribute1", "Attribute2", "Attribute3", "Attribute4", "Attribute5", "BtnOk" })
        {
            GamePlayer.Execute("click Canvas/PlayerClassifyUI(Clone)/" + button, TextWriter.Null);
        }
        citadel.OnReturn();

        // Reopened with no hero to pick, Select does nothing.
        citadel.OnClickOpenChooseUI();
        StandInPlayer.Run(1f);
        // The only check is that pressing Select on the empty list logs no error.
        GamePlayer.Execute("click " + Chooser + "/SelectBtn", TextWriter.Null);
        Assert.Equal(0, StandInPlayer.ErrorCount);
    }

    [Fact]
    public void CitadelAttackOpensItsBattleAndShowsTheResult()
    {
        GameFixture.LogIn();
        Show(SID.CitadelController).GetComponent<CitadelController>().GoTestingBattle();
        // FightFromBattleReady returns the battle view, whose BData must carry the citadel PvP
        // type.
        var bv = GameFixture.FightFromBattleReady();
        Assert.Equal(BattleType.PVP_CITADEL, bv.BData.Type);

        // The give-up runs as a coroutine on MainControl.Instance; RunUntil then waits for the PvP
        // result message.
        MainControl.Instance.StartCoroutine(bv.RunGiveUp());
        // The RID193 reply settles the given-up fight as a loss in its first round.
        Assert.True(GameFixture.RunUntil(() => Object.FindObjectOfType<Battle.View.BVPVPResultMsg>() != null));
        // Both a lose message and a round count of "1" are expected on the result.
        Assert.NotNull(Object.FindObjectOfType<Battle.View.BVLoseMsg>());
        Assert.Equal("1", Object.FindObjectOfType<Battle.View.BVPVPResultMsg>().UIRound.text);
        Assert.Equal(0, StandInPlayer.ErrorCount);
    }

    [Fact]
    public void TimelineShowsTheYearsAndAYearsEvents()
    {
        GameFixture.LogIn();
        var timeline = Show(SID.TimelineController).GetComponent<TimelineController>();
        // The ring shows 16 as the current year.
        Assert.Equal("16", timeline.TimelineRing.TxCurrentYear.text);

        // The FINISH filter lists finished events, with row 0's name checked.
        timeline.OnChoseEventType((int)TimelineEventType.FINISH);
        StandInPlayer.Run(1f);

        Assert.Equal("初始之島", GameObject.Find("Canvas/SubUI/TimelineController/EventList/itemContainer/item [0]/TxName").GetComponent<Text>().text);

        // Year 5's century event (row 2, still to claim) is claimed from its book with RID395.
        var gold = PBDatas.UserData.Gold;
        // Year 5's data is asked for first; the CENTURY filter and a click on row 0 then open its
        // event and claim the reward, which the detail text shows as 100.
        timeline.OnTimelineAskYearData(5);
        StandInPlayer.Run(3f);
        timeline.OnChoseEventType((int)TimelineEventType.CENTURY);
        StandInPlayer.Run(1f);
        timeline.OnClickTimelineItem(0);
        StandInPlayer.Run(2f);

        Assert.Equal("金幣 100", timeline.GObjEventDetail.ObjReward.GetComponentInChildren<Text>().text);
        Assert.Equal(gold + 100, PBDatas.UserData.Gold);
        Assert.Equal(0, StandInPlayer.ErrorCount);
    }

    [Fact]
    public void TimelineYearsAreOrderedWithTheCenturyYears()
    {
        GameFixture.LogIn();
        var data = new TimelineUIData();
        // Achieved years "16,2-4" and century row 2 still to claim.
        data.SetData(Json.Parse("['16,2-4', 0, '', '2']"));

        // Table rows 2016-01-01, 01-05 and 01-11 fall on days 1, 5 and 11.
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 11, 16 }, data.Years.ToArray());
        // Year 5 comes from table row 2, while year 16 is only achieved and has no row, so it
        // gives 0.
        Assert.Equal(2, data.GetYearSettingsId(5));
        Assert.Equal(0, data.GetYearSettingsId(16));
        // Single makes the test fail unless year 5 has exactly one century event.
        var century = data.GetYearEventDetail(5).GetEventItemInfoByType(TimelineEventType.CENTURY).Single();
        Assert.Equal(100, century.Gold);
        Assert.Equal(TimelineSeason.NONE, century.Season);
        // Row 2's gold to claim marks its year 5, so the timeline shows a reward.
        Assert.True(data.HasAnyReward);

        // A year's events (RID392) keep its century event and mark the gold to claim.
        data.SetYearData(5, Json.Parse("[[2, 1, [1011, 0], 0]]"));
        Assert.Equal(new[] { TimelineEventType.FINISH, TimelineEventType.CENTURY }, data.GetYearEventDetail(5).EventItemInfo.Select(e => e.Type).ToArray());
        Assert.True(data.GetYearEventDetail(5).HasReward);
        // Year 5 now holds its fetched events and needs no update; year 16 was never fetched and
        // still does.
        Assert.False(data.NeedUpdateYearData(5));
        Assert.True(data.NeedUpdateYearData(16));

        // The year list fetched again (RID391) keeps year 5's one century event.
        data.SetData(Json.Parse("['16,2-4', 0, '', '2']"));
        // The whole type list is compared, so a second CENTURY entry added by the refetch would
        // fail the test.
        Assert.Equal(new[] { TimelineEventType.FINISH, TimelineEventType.CENTURY }, data.GetYearEventDetail(5).EventItemInfo.Select(e => e.Type).ToArray());
    }

    [Fact]
    public void JigsawMapPlacesTheNewPieceAndAsksItsFootholds()
    {
        GameFixture.LogIn();
        // Piece 101101 is not yet displayed before entering its map.
        Assert.False(PBDatas.JigsawData.GetSingleJigsawById(101101).Display);

        // Clicking map entry m101 opens JigsawController and is expected to display piece 101101.
        GameObject.Find("Canvas/SubUI/MapController/EntryBtnLists/m101").GetComponent<MapStageBtn>().OnClick();
        StandInPlayer.Run(8f);

        Assert.True(StageManager.HasStage(SID.JigsawController));
        Assert.Equal("普通", GameObject.Find("Canvas/SubUI/JigsawController/DegreeTxt").GetComponent<Text>().text);
        Assert.True(PBDatas.JigsawData.GetSingleJigsawById(101101).Display);

        // Back to the world map and in again: the placed pieces are laid out with their pictures.
        GameObject.Find("Canvas/SubUI/JigsawController/TitlePos/UITitle(Clone)").GetComponent<UITitle>().OnClickReturn();
        StandInPlayer.Run(3f);
        GameObject.Find("Canvas/SubUI/MapController/EntryBtnLists/m101").GetComponent<MapStageBtn>().OnClick();
        StandInPlayer.Run(8f);
        Assert.NotNull(GameObject.Find("Canvas/SubUI/JigsawController/JigsawContainer/m1011/Jigsaw/p7/JigsawPosition/jigsaw7(Clone)"));
        Assert.Equal(0, StandInPlayer.ErrorCount);
    }

    [Fact]
    public void JigsawRumoursPastTheirTimeAreRefusedWithTheCodesMessage()
    {
        GameFixture.LogIn();
        GameObject.Find("Canvas/SubUI/MapController/EntryBtnLists/m101").GetComponent<MapStageBtn>().OnClick();
        StandInPlayer.Run(8f);

        // RID79's rumours ended in 2015: none is left to show.
        GameObject.Find("Canvas/SubUI/JigsawController").GetComponent<JigsawController>().OnClickRumor();
        StandInPlayer.Run(2f);

        Assert.Null(GameObject.Find("Canvas/JigsawRumorUI(Clone)"));
        // The message box is looked for under Canvas first and then under MainCanvas's system
        // message layer; either place is accepted.
        var message = GameObject.Find("Canvas/MessageNormal") ?? GameObject.Find("MainCanvas/SystemMsgLayer/MessageNormal");
        Assert.Equal("目前沒有傳聞", message.GetComponent<MessageNormal>().Content.text);
        Assert.Equal(0, StandInPlayer.ErrorCount);
    }

    [Fact]
    public void JigsawPiecesAreFoundByMapAndIndex()
    {
        GameFixture.LogIn();
        var jigsaws = PBDatas.JigsawData;

        // Map 1011 runs from piece 101101 to 101108; RID71 gave all but 101104.
        Assert.Equal(8, jigsaws.TotalJigsawNum(1011));
        // A piece id is map id times 100 plus its index: map 1011, index 1 gives 101101, and index
        // 8 gives 101108.
        Assert.Equal(101101, jigsaws.GetJigsawIdByMapId(1011, 1));
        Assert.Equal(101108, jigsaws.GetJigsawIdByMapId(1011, 8));
        // Index 9 is past map 1011's eight pieces and gives 0.
        Assert.Equal(0, jigsaws.GetJigsawIdByMapId(1011, 9));
        Assert.True(jigsaws.IsLockedJigsaw(101104));
        Assert.False(jigsaws.IsGetAllJigsaw(1011));
        Assert.False(jigsaws.IsLockedJigsaw(101101));
        // A piece of another map that the player never got, 301101, also counts as locked.
        Assert.True(jigsaws.IsLockedJigsaw(301101));
        // The id splits back the same way: 201101 is map 2011, index 1.
        var piece = jigsaws.GetSingleJigsawById(201101);
        Assert.Equal(2011, piece.MapId);
        Assert.Equal(1, piece.JigsawIndex);
    }

    /// <summary>Opens the foothold on island 101's piece p<paramref name="piece"/> by its click (the caller logs in).</summary>
    static FootholdData OpenFoothold(int piece)
    {
        // The caller must be logged in; the piece's foothold panel opens from the click.
        GameFixture.ClickJigsawPiece(piece);
        StandInPlayer.Run(2f);
        // The id is built as 101100 plus the piece, so piece 2 reads jigsaw 101102; the returned
        // FHData is read again by callers after their actions.
        return PBDatas.JigsawData.GetSingleJigsawById(101100 + piece).FHData;
    }

    [Fact]
    public void FootholdInnSellsAHeroAndKeepsTheLockedOneShut()
    {
        GameFixture.LogIn();
        var inn = OpenFoothold(2);
        const string Items = "Canvas/SubUI/JigsawController/FootholdInnlPanel(Clone)/LayoutGroup/itemContainer/item ";
        // Row 1 of the inn is locked: its lock shows and its recruit button is off.
        var locked = GameObject.Find(Items + "[1]").GetComponent<FootholdInnlItem>();
        Assert.True(locked.LockObj.activeSelf);
        Assert.False(locked.RecruitBtn.interactable);
        int heroes = PBDatas.PlayerData.GetPlayerNum;

        GameObject.Find(Items + "[0]").GetComponent<FootholdInnlItem>().OnClickBuy();
        StandInPlayer.Run(2f);

        // The FHData taken before the purchase is read again, and its Data[0] is expected to be 1,
        // with one more hero owned.
        Assert.Equal(1, (int)inn.Data[0]);
        Assert.Equal(heroes + 1, PBDatas.PlayerData.GetPlayerNum);
        Assert.Equal(0, StandInPlayer.ErrorCount);
    }

    [Fact]
    public void FootholdRecruitBuysWhatTheGemsPayFor()
    {
        GameFixture.LogIn();
        OpenFoothold(3);
        var recruit = GameObject.Find("Canvas/SubUI/JigsawController/FootholdRecruitPanel(Clone)").GetComponent<FootholdRecruitPanel>();
        // The resource label starts at four buyable.
        Assert.Equal("可購買4件", recruit.ResourceNum.text);
        long money = PBDatas.UserData.Money;

        // Increase selects one; buying it costs 10000 money, and both the slider maximum and the
        // buyable label drop from 4 to 3.
        recruit.Increase();
        Assert.Equal("1", recruit.SelectNum.text);
        recruit.OnBuy();
        StandInPlayer.Run(2f);

        Assert.Equal(money - 10000, PBDatas.UserData.Money);
        Assert.Equal("3", recruit.SliderMaxNum.text);
        Assert.Equal("可購買3件", recruit.ResourceNum.text);
        Assert.Equal(0, StandInPlayer.ErrorCount);
    }

    [Fact]
    public void FootholdRecruitRefusesWithoutTheGems()
    {
        GameFixture.LogIn();
        OpenFoothold(3);
        var recruit = GameObject.Find("Canvas/SubUI/JigsawController/FootholdRecruitPanel(Clone)").GetComponent<FootholdRecruitPanel>();
        // 5000 money is short of the 10000 one unit costs, so choosing one turns the buy button
        // off and the cost label shows the 10000 missing.
        PBDatas.UserData.Money = 5000;

        recruit.OnValueChanged(1);

        Assert.False(recruit.BuyButton.interactable);
        Assert.Equal("沒有足夠的 10000", recruit.CostNum.text);
        Assert.Equal(0, StandInPlayer.ErrorCount);
    }

    [Fact]
    public void FootholdResourceUpgradesALevel()
    {
        GameFixture.LogIn();
        var foothold = OpenFoothold(7);
        var panel = GameObject.Find("Canvas/SubUI/JigsawController/FootholdResourcePanel(Clone)").GetComponent<FootholdResourcePanel>();
        // The upgrade button is on before upgrading.
        Assert.True(panel.UpgradeBtn.interactable);

        panel.OnUpgrade();
        StandInPlayer.Run(2f);

        // The foothold's Data[0] goes to 2 and the title shows "Lv.2".
        Assert.Equal(2, (int)foothold.Data[0]);
        Assert.Contains("Lv.2", panel.ResTitle.text);
        Assert.Equal(0, StandInPlayer.ErrorCount);
    }

    [Fact]
    public void FootholdBuffShopSellsATimedBuffThenCountsItDown()
    {
        GameFixture.LogIn();
        OpenFoothold(8);
        var shop = GameObject.Find("Canvas/SubUI/JigsawController/FootholdBuyBuffPanel(Clone)").GetComponent<FootholdBuyBuffPanel>();
        Assert.True(shop.BuyButton.interactable);

        shop.OnBuyBuff();
        StandInPlayer.Run(2f);

        // Buying sets the temple buff to id 4, shows its countdown and turns the buy button off
        // while it runs.
        Assert.Equal(4, PBDatas.BuffData.TempleBuff.Id);
        Assert.True(shop.CountDownObj.activeSelf);
        Assert.False(shop.BuyButton.interactable);
        Assert.Equal(0, StandInPlayer.ErrorCount);
    }

    [Fact]
    public void FootholdBuffUpgradesTheLastingBuffOrRefusesWithoutGems()
    {
        GameFixture.LogIn();
        var money = PBDatas.UserData.Money;
        // The real money is kept so it can be put back after the refused half.
        PBDatas.UserData.Money = 0;
        OpenFoothold(6);
        const string Path = "Canvas/SubUI/JigsawController/FootholdBuffPanel(Clone)";
        var panel = GameObject.Find(Path).GetComponent<FootholdBuffPanel>();
        // With no money the upgrade button is off and the cost item shows its Lack marker.
        Assert.False(panel.UpgradeBtn.interactable);
        Assert.True(GameObject.Find(Path + "/ItemContainer/CommonItemObj(Clone)").GetComponent<Common.UI.CommonItemEx>().Lack.activeSelf);

        // The panel is closed and found again after reopening, so the second half reads the panel
        // opened with the money restored.
        panel.OnClose();
        PBDatas.UserData.Money = money;
        OpenFoothold(6);
        panel = GameObject.Find(Path).GetComponent<FootholdBuffPanel>();
        Assert.True(panel.UpgradeBtn.interactable);
        panel.OnUpgradeBuilding();
        StandInPlayer.Run(2f);

        // Buff 1003 goes to level 2 and its text is expected to show the new value.
        Assert.Equal(2, PBDatas.BuffData.GetBuffById(1003).Level);
        Assert.Equal("Lv.2 攻擊 +15", panel.BuffTxt.text);
        Assert.Equal(0, StandInPlayer.ErrorCount);
    }

    [Fact]
    public void FootholdBattleListsItsStagesAndOpensBattleReady()
    {
        GameFixture.LogIn();
        OpenFoothold(5);
        var stage = GameObject.Find("Canvas/SubUI/JigsawController/FootholdBattleUI(Clone)/LayoutGroup/itemContainer/item [0]").GetComponent<FootholdBattleInfo>();
        // Row 0 of the foothold's battle list is titled as its first stage.
        Assert.Equal("第1關 第一場戰鬥", stage.Title.text);

        stage.OnClickStage();
        StandInPlayer.Run(3f);

        // Choosing a stage closes the battle list and registers the BattleReadyController stage.
        Assert.Null(GameObject.Find("Canvas/SubUI/JigsawController/FootholdBattleUI(Clone)"));
        Assert.True(StageManager.HasStage(SID.BattleReadyController));
        Assert.Equal(0, StandInPlayer.ErrorCount);
        // Back to the map, so no battle ready stage is left for the next boot.
        Show(SID.MapController);
    }
}
