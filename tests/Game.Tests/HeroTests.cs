/*
 * Drives the hero screens (team edit, enhance, grant, evolution, sell, exchange, lock, sorting and
 * collection) through the running game and checks both what is shown and what PlayerData and
 * UserData hold afterwards. Most tests log in, open a screen with Open, press buttons or call
 * handlers by name through GamePlayer send and click commands, and let StandInPlayer.Run pass time
 * before asserting. Several tests leave an edit screen by opening the map, because that is when
 * the changes are expected to be saved. A few tests call SortCardMethod, AttributeStruct and
 * PlayerAbilityMethod directly to pin down the filter and rate rules the screens use.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Common.Scripts.Datas.UIData;
using Common.Players;
using Engine.Stage;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Common.Data.PBDatas;

/// <summary>
/// Being in the "game" collection keeps these tests serial with the other game tests, as they all
/// share one booted game.
/// </summary>
[Collection("game")]
public class HeroTests
{
    const string Sub = "Canvas/SubUI/";

    /// <summary>
    /// Goes through MainMenuController's GoToUI by a GamePlayer send, as in "send
    /// Canvas/MainMenuController GoToUI EnhanceController", then runs the player for 3 seconds.
    /// </summary>
    static void Open(SID sid)
    {
        GamePlayer.Execute("send Canvas/MainMenuController GoToUI " + sid, TextWriter.Null);
        StandInPlayer.Run(3f);
    }

    static void Send(string path, string method)
    {
        // The path is quoted because list paths hold spaces, as in "item [0]"; after the send the
        // player runs for 2 seconds.
        GamePlayer.Execute("send \"" + path + "\" " + method, TextWriter.Null);
        StandInPlayer.Run(2f);
    }

    /// <summary>
    /// Builds a list row path, for example Item(SID.FireController, 2) gives
    /// "Canvas/SubUI/FireController/LayoutGroup/itemContainer/item [2]".
    /// </summary>
    static string Item(SID sid, int index)
    {
        return Sub + sid + "/LayoutGroup/itemContainer/item [" + index + "]";
    }

    static string Message()
    {
        // Reads the content text of the MessageNormal box on the system message layer; it throws
        // if no box is there.
        return GameObject.Find("MainCanvas/SystemMsgLayer/MessageNormal").GetComponent<MessageNormal>().Content.text;
    }

    [Theory]
    [InlineData(SID.TeamController)]
    [InlineData(SID.PlayerListController)]
    [InlineData(SID.CollectionController)]
    public void EachHeroScreenOpensFromTheHomeScreen(SID sid)
    {
        GameFixture.LogIn();

        Open(sid);

        // Each screen must be registered with StageManager and present under Canvas/SubUI.
        Assert.True(StageManager.HasStage(sid));
        Assert.NotNull(GameObject.Find(Sub + sid));
        Assert.Equal(0, StandInPlayer.ErrorCount);
    }

    [Fact]
    public void ASwappedHeroIsSavedWhenTheTeamScreenIsLeft()
    {
        GameFixture.LogIn();
        Open(SID.EditController);
        string edit = Sub + "EditController";
        // BtnHero on slot 1's card opens the hero panel; the picked hero is the first one not in a
        // team.
        Send(edit + "/EditMainUI/HeroContainers1/EditHeroCard(Clone)", "BtnHero");
        string picked = (string)PlayerData.AllPlayers.Keys.First(k => !PlayerData.IsInTeam(k));
        var panel = GameObject.Find(edit + "/EditHeroPanel(Clone)").GetComponent<EditHeroNew>();
        panel.OnClickSmallCard(new object[] { picked });
        panel.OnClickChange();
        StandInPlayer.Run(1f);
        // The slot rebuilt while the team view was hidden keeps its one card.
        Assert.Equal(1, GameObject.Find(edit + "/EditMainUI/HeroContainers1").transform.childCount);

        // Leaving for the map is what saves the team, so slot 1 of the current team must then hold
        // the picked hero.
        Open(SID.MapController);

        Assert.Equal(picked, (string)PlayerData.GetPlayerTeamDatas(PlayerData.CurrectTeamNum).PlayerId[1]);
        Assert.Equal(0, StandInPlayer.ErrorCount);
    }

    [Fact]
    public void ATeamTabChoosesTheTeamNumberSavedOnLeaving()
    {
        GameFixture.LogIn();
        Open(SID.EditController);
        Assert.Equal(0, PlayerData.CurrectTeamNum);

        // Tabs count from one and team numbers from zero, so TabBtn3 chooses team 2.
        GamePlayer.Execute("click " + Sub + "EditController/EditMainUI/TabBtn3/NormalButton", TextWriter.Null);
        StandInPlayer.Run(1f);
        Open(SID.MapController);

        Assert.Equal(2, PlayerData.CurrectTeamNum);
        Assert.Equal(0, StandInPlayer.ErrorCount);
    }

    [Fact]
    public void FoodRaisesTheChosenHerosLevel()
    {
        GameFixture.LogIn();
        Open(SID.EnhanceController);
        Send(Item(SID.EnhanceController, 0), "OnClick");
        // The hero chosen from row 0 is read as the eater card's PID.
        var eater = GameObject.Find(Sub + "EnhanceController").GetComponent<EnhanceMain>().EaterCard.PID;
        string up = Sub + "EnhanceController/_EnhanceUpController";

        Send(up, "Increase");
        Assert.Equal("2", GameObject.Find(up + "/_EnhancePage/_txtLV1").GetComponent<Text>().text);
        // The food count and the shown cost are read before enhancing, since both change with
        // GoEnhance.
        int food = UserData.GetEnhanceFoodItemNum(1), cost = int.Parse(GameObject.Find(up + "/_costTxt0").GetComponent<Text>().text);
        Send(up, "GoEnhance");

        Assert.Equal(2, PlayerData.GetPlayerByPlayerId(eater).Level);
        Assert.Equal("Lv2", GameObject.Find(up + "/_EnhancePage/_txtLV0").GetComponent<Text>().text);
        // Food of the hero's own attribute is taken as the cost shows it.
        Assert.Equal(food - cost, UserData.GetEnhanceFoodItemNum(1));
        Assert.Equal(0, StandInPlayer.ErrorCount);
    }

    [Fact]
    public void AFullEnhanceOnTheYellowFoodTabMovesOnToTheBlueTab()
    {
        GameFixture.LogIn();
        Open(SID.EnhanceController);
        // 150 yellow food are given, and Button4 picks the food tab before OnGoMax fills the
        // level.
        UserData.SetEnhanceFoodItem((int)PlayerAttribute.Yellow, 150);
        Send(Item(SID.EnhanceController, 0), "OnClick");
        string up = Sub + "EnhanceController/_EnhanceUpController";
        GamePlayer.Execute("click " + up + "/_EnhancePage/Tabs/Button4/NormalButton", TextWriter.Null);

        Send(up, "OnGoMax");
        Send(up, "GoEnhance");

        // The yellow food runs out short of the level cap, and the page wraps round to the blue food.
        Assert.Equal(30, UserData.GetEnhanceFoodItemNum((int)PlayerAttribute.Yellow));
        Assert.Equal((int)PlayerAttribute.Blue, GameObject.Find(up + "/_EnhancePage").GetComponent<EnhancePage>().CurrentResource);
        Assert.Equal(0, StandInPlayer.ErrorCount);
    }

    [Fact]
    public void OpeningEnhanceTurnsTheExchangedFoodIntoAttributeFood()
    {
        GameFixture.LogIn();
        int food = UserData.GetEnhanceFoodItemNum(1);

        Open(SID.EnhanceController);

        // Opening the enhance screen adds 100 to food 1, and the exchange panel shows "+100" and
        // the new total.
        Assert.Equal(food + 100, UserData.GetEnhanceFoodItemNum(1));
        var column = GameObject.Find("Canvas/ExpExchangePanel(Clone)/ExchangeItem").GetComponent<ExpExchangeItem>();
        Assert.Equal("+100", column.TotalTxt.text);
        Assert.Equal((food + 100).ToString(), column.MainAmountTxt.text);
        Assert.Equal(0, StandInPlayer.ErrorCount);
    }

    [Fact]
    public void AnItemGrantRaisesTheHerosEnhancedHp()
    {
        GameFixture.LogIn();
        Open(SID.GrantController);
        string pid = GameObject.Find(Item(SID.GrantController, 0)).GetComponent<BoxSmallCard>().PID;
        Send(Item(SID.GrantController, 0), "OnClick");
        // Hp is read before granting to check it rises.
        int hp = PlayerData.GetPlayerByPlayerId(pid).Hp;
        string panel = Sub + "GrantController/_GrantPanel";

        Send(panel, "Increase");
        Send(panel, "GoEnhance");

        Assert.Equal(1, PlayerData.GetPlayerByPlayerId(pid).EnhanceHp);
        Assert.True(PlayerData.GetPlayerByPlayerId(pid).Hp > hp);
        // A full grant moves the page on to the next stat that can still take items.
        Send(panel, "OnGoMax");
        Send(panel, "GoEnhance");
        // After a full grant the page is expected to be on resource 2.
        Assert.Equal(2, GameObject.Find(panel + "/_GrantPage").GetComponent<GrantSliderPage>().CurrentResource);
        Assert.Equal(0, StandInPlayer.ErrorCount);
    }

    [Fact]
    public void AHeroAtItsLevelCapIsRebornByEatingAnother()
    {
        GameFixture.LogIn();
        // The eater is the first hero in neither the team nor the defense team, set to level 5.
        string eater = PlayerData.AllPlayers.Keys.First(k => !PlayerData.IsInTeam(k) && !PlayerData.IsInDefanceTeam(k));
        PlayerData.ResetPlayerLevel(eater, 5);
        int heroes = PlayerData.GetPlayerNum;
        Open(SID.EvolutionController);
        // Row 0 is clicked twice before evolving; afterwards one hero is gone from the count.
        Send(Item(SID.EvolutionController, 0), "OnClick");
        Send(Item(SID.EvolutionController, 0), "OnClick");

        Send(Sub + "EvolutionController", "OnEvolution");
        StandInPlayer.Run(3f);

        Assert.Equal(2, PlayerData.GetPlayerByPlayerId(eater).Born);
        Assert.Equal(1, PlayerData.GetPlayerByPlayerId(eater).Level);
        Assert.Equal(heroes - 1, PlayerData.GetPlayerNum);
        var result = GameObject.Find("Canvas/EvolutionResultPanel(Clone)").GetComponent<EvolutionResultPanel>();
        // The result panel's before and after texts are compared as a pair.
        Assert.Equal(("轉生 1", "轉生 2"), (result.beforeBornTxt.text, result.bfterBornTxt.text));
        Assert.Equal(0, StandInPlayer.ErrorCount);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void ATeamHeroAtItsLevelCapIsBrokenByItsTwinAndRebornBelowItsRebirthCap(bool atRebirthCap)
    {
        GameFixture.LogIn();
        string eater = PlayerData.AllPlayers.Keys.First(k => PlayerData.IsInTeam(k));
        // The rebirth cap comes from the hero's star; the theory starts born at 1 or at that cap.
        int cap = Common.Settings.PBSettingsV3.Fixed.GetEvolutionMaxBornLv(PlayerData.GetPlayerByPlayerId(eater).Star), born = atRebirthCap ? cap : 1;
        // Born is written straight into the hero's row, then the level is set to that born's
        // maximum.
        PlayerData.AllPlayers[eater][(int)PlayerAbility.Born] = born;
        PlayerData.ResetPlayerLevel(eater, Common.Settings.PBSettingsV3.Fixed.GetMaxBornLevel(born));
        Open(SID.EvolutionController);
        Send(Item(SID.EvolutionController, 0), "OnClick");
        Send(Item(SID.EvolutionController, 0), "OnClick");
        Assert.StartsWith("1 生命力+10%", GameObject.Find(Sub + "EvolutionController/StatusTxt").GetComponent<Text>().text);

        Send(Sub + "EvolutionController", "OnEvolution");
        // Evolving asks for a confirmation, accepted through the message box's OnEnter.
        Send("MainCanvas/SystemMsgLayer/MessageNormal", "OnEnter");
        StandInPlayer.Run(4f);

        var hero = PlayerData.GetPlayerByPlayerId(eater);
        // Below the cap born goes from 1 to 2; at the cap it stays; break becomes 1 either way.
        Assert.Equal((atRebirthCap ? cap : 2, 1), (hero.Born, hero.Break));
        // The hero's hp must exceed the card formula computed with break 0, so the break adds hp.
        Assert.True(hero.BasicHPWithoutBuff > Common.Settings.PBSettingsV3.Card[hero.CardId].GetBasicHpWithoutBuff(hero.Level, hero.Born, 0, hero.EnhanceHp));
        var result = GameObject.Find("Canvas/EvolutionResultPanel(Clone)").GetComponent<EvolutionResultPanel>();
        // At the cap the after-born text is empty; "?? \"\"" also accepts a null text.
        Assert.Equal(atRebirthCap ? "" : "轉生 2", result.bfterBornTxt.text ?? "");
        Assert.Equal(("生命力", "10%"), (result.SPPanel.AttributeTitleTxts[0].text, result.SPPanel.AttributeTxts[0].text));
        Assert.Equal(0, StandInPlayer.ErrorCount);
    }

    [Fact]
    public void EvolvingWithNoMaterialIsRefusedWithItsMessage()
    {
        GameFixture.LogIn();
        string eater = PlayerData.AllPlayers.Keys.First(k => !PlayerData.IsInTeam(k) && !PlayerData.IsInDefanceTeam(k));
        PlayerData.ResetPlayerLevel(eater, 5);
        Open(SID.EvolutionController);
        // Only one click is made, so no material is chosen and evolving is refused with its
        // message while born stays 1.
        Send(Item(SID.EvolutionController, 0), "OnClick");

        Send(Sub + "EvolutionController", "OnEvolution");

        Assert.Equal("無法進化", Message());
        Assert.Equal(1, PlayerData.GetPlayerByPlayerId(eater).Born);
    }

    [Fact]
    public void SoldHeroesLeaveTheListForGold()
    {
        GameFixture.LogIn();
        int heroes = PlayerData.GetPlayerNum;
        Open(SID.FireController);
        Send(Item(SID.FireController, 0), "OnClick");
        Send(Item(SID.FireController, 1), "OnClick");
        Send(Item(SID.FireController, 2), "OnClick");
        // Row 2 is clicked twice, which unselects it, leaving rows 0 and 1: two heroes for 200.
        Send(Item(SID.FireController, 2), "OnClick");
        Assert.Equal("200", GameObject.Find(Sub + "FireController/SellMoney").GetComponent<Text>().text);

        Send(Sub + "FireController", "OnSell");
        Send("MainCanvas/SystemMsgLayer/MessageNormal", "OnEnter");

        // After the confirm two heroes are gone and the sell total goes back to "0".
        Assert.Equal(heroes - 2, PlayerData.GetPlayerNum);
        Assert.Equal("0", GameObject.Find(Sub + "FireController/SellMoney").GetComponent<Text>().text);
        Assert.Equal(0, StandInPlayer.ErrorCount);
    }

    [Fact]
    public void EnoughChipsAreExchangedForTheHero()
    {
        GameFixture.LogIn();
        int heroes = PlayerData.GetPlayerNum;
        Open(SID.HeroExchangeController);
        Send(Sub + "HeroExchangeController/_ScrollRect/itemContainer/item [0]", "OnExchange");

        Send("Canvas/HeroExchangePanel(Clone)", "OnEnter");

        // The exchange adds one hero and uses up every chip 1101.
        Assert.Equal(heroes + 1, PlayerData.GetPlayerNum);
        Assert.Equal(0, UserData.GetHeroChipItemNum(1101));
        Assert.Equal(0, StandInPlayer.ErrorCount);
    }

    [Fact]
    public void TheBigCardLocksAndUnlocksItsHero()
    {
        GameFixture.LogIn();
        Open(SID.FireController);
        string card = Item(SID.FireController, 0) + "/Position/RRContainer/Content/PlayerSmallCardV2(Clone)";
        string pid = GameObject.Find(Item(SID.FireController, 0)).GetComponent<BoxSmallCard>().PID;
        // A long press on the small card opens the big card, whose lock buttons are then sent.
        Send(card, "OnLongPressDown");
        string big = "Canvas/RRContainer/Content/PlayerBigCardV2(Clone)";

        Send(big, "OnLockClick");
        Assert.True(PlayerData.GetPlayerByPlayerId(pid).Lock);
        Assert.True(GameObject.Find(big + "/LockIcons1").activeSelf);

        Send(big, "OnUnLockClick");
        Assert.False(PlayerData.GetPlayerByPlayerId(pid).Lock);
        Assert.Equal(0, StandInPlayer.ErrorCount);
    }

    [Fact]
    public void TheEnhanceCostFollowsTheExpGapToTheTargetLevel()
    {
        GameFixture.LogIn();
        Open(SID.EnhanceController);
        Send(Item(SID.EnhanceController, 0), "OnClick");
        string up = Sub + "EnhanceController/_EnhanceUpController";
        Send(up, "Increase");
        // The slider is set to 1 after Increase, before the costs are read.
        GamePlayer.Execute("send " + up + " OnValueChanged 1", TextWriter.Null);
        var page = GameObject.Find(up + "/_EnhancePage").GetComponent<EnhancePage>();
        var hero = ((EnhanceUIData)UIDatas.UI(SID.EnhanceController)).SelectPlayer;
        // The gap is the exp of the next level at the hero's born minus the hero's exp.
        int gap = Common.Settings.PBSettingsV3.Level.GetExp(hero.Born, hero.Level + 1) - hero.Exp;

        // Food of the hero's own attribute counts one and a half; coins follow the born's ratio.
        Assert.Equal(Mathf.CeilToInt(gap / 1.5f).ToString(), GameObject.Find(up + "/_costTxt0").GetComponent<Text>().text);
        Assert.Equal(Mathf.CeilToInt(gap * Common.Settings.PBSettingsV3.Level.GetEnhanceCostRatio(hero.Born)), page.GetCoinCost());
    }

    [Fact]
    public void AnEvolutionCostsItsBornsPricePerMaterial()
    {
        GameFixture.LogIn();
        string eater = PlayerData.AllPlayers.Keys.First(k => !PlayerData.IsInTeam(k) && !PlayerData.IsInDefanceTeam(k));
        PlayerData.ResetPlayerLevel(eater, 5);
        int money = UserData.Money;
        Open(SID.EvolutionController);
        Send(Item(SID.EvolutionController, 0), "OnClick");
        Send(Item(SID.EvolutionController, 0), "OnClick");

        Send(Sub + "EvolutionController", "OnEvolution");

        // The eater is at born 1, so the money must drop by exactly GetEvolutionCost(1).
        Assert.Equal(money - Common.Settings.PBSettingsV3.Fixed.GetEvolutionCost(1), UserData.Money);
    }

    [Fact]
    public void TheHeroListIsFilteredByAttributeAndSortedByStar()
    {
        GameFixture.LogIn();
        var ids = PlayerData.AllPlayers.Keys.Where(k => PlayerData.GetPlayerByPlayerId(k).Kind == PlayerKind.HERO).ToList();

        var byStar = SortCardMethod.GetFilterList(ids, new SortData(SelectSort.STAR, false));
        var stars = byStar.Select(k => PlayerData.GetPlayerByPlayerId(k).Star).ToList();
        Assert.Equal(ids.Count, byStar.Count);
        // The stars must come out in descending order, with no hero lost.
        Assert.Equal(stars.OrderByDescending(x => x), stars);

        var blueOnly = new SortData(SelectSort.STAR, false);
        blueOnly.Attribute = new List<int> { (int)PlayerAttribute.Blue };
        var blue = SortCardMethod.GetFilterList(ids, blueOnly);
        Assert.NotEmpty(blue);
        Assert.All(blue, k => Assert.Equal(PlayerAttribute.Blue, PlayerData.GetPlayerByPlayerId(k).Attribute));

        // An empty attribute list filters out every hero rather than meaning no filter.
        blueOnly.Attribute = new List<int>();
        Assert.Empty(SortCardMethod.GetFilterList(ids, blueOnly));
        // A SortData built with F_SCORE and no attributes set also gives an empty list.
        Assert.Empty(SortCardMethod.GetFilterList(ids, new SortData(SelectSort.F_SCORE, false)));
    }

    [Fact]
    public void ACardWithoutASepPassesEverySepFilter()
    {
        var none = new List<int>();
        var fighters = new List<int> { (int)PlayerSep1.Fighter };

        // Sep 0 passes an empty sep list; sep 2 fails a fighter-only list; attribute 2 fails when
        // only attribute 1 is wanted, even with a fighter sep.
        Assert.True(SortCardMethod.FilterAttributeAndSep(1, 0, new List<int> { 1 }, none));
        Assert.False(SortCardMethod.FilterAttributeAndSep(1, 2, new List<int> { 1 }, fighters));
        Assert.False(SortCardMethod.FilterAttributeAndSep(2, (int)PlayerSep1.Fighter, new List<int> { 1 }, fighters));
    }

    [Fact]
    public void ACardOfOnePureElementKeepsItsWholeShareThroughABreakthrough()
    {
        // As a card row's element shares get its breakthrough bonus on its main element.
        var rates = new AttributeStruct(100, 0, 0, 0);
        rates.AddAttribute(PlayerAttribute.Blue, 10);

        // A pure blue card's share stays at 100 after the bonus of 10, rather than going to 110.
        Assert.Equal((100, 0, 0, 0), (rates.BlueRate, rates.RedRate, rates.GreenRate, rates.YellowRate));
    }

    [Fact]
    public void OnlyTheThreeBaseAbilitiesHaveARate()
    {
        Assert.Equal(PlayerAbilityRate.Hp, PlayerAbilityMethod.To(PlayerAbility.Hp));
        Assert.Equal(PlayerAbilityRate.Atk, PlayerAbilityMethod.To(PlayerAbility.Atk));
        Assert.Equal(PlayerAbilityRate.Def, PlayerAbilityMethod.To(PlayerAbility.Def));
        // Army has no rate, so To throws NotSupportedException.
        Assert.Throws<System.NotSupportedException>(() => PlayerAbilityMethod.To(PlayerAbility.Army));
    }

    [Fact]
    public void AHerosAbilitiesGrowWithLevelAndEnhancement()
    {
        GameFixture.LogIn();
        string pid = PlayerData.AllPlayers.Keys.First();
        var hero = PlayerData.GetPlayerByPlayerId(pid);
        int hp = hero.Hp, atk = hero.Atk, def = hero.Def;

        PlayerData.ResetPlayerLevel(pid, 3);
        // The same hero object is read again after the level change, so its values follow the
        // data.
        Assert.True(hero.Hp > hp && hero.Atk > atk && hero.Def > def);

        hp = hero.Hp;
        atk = hero.Atk;
        // Writing 10 at index 3 of the hero's row raises Hp and leaves Atk unchanged.
        PlayerData.AllPlayers[pid][3] = 10;
        Assert.True(hero.Hp > hp);
        Assert.Equal(atk, hero.Atk);
    }

    [Fact]
    public void ASwappedArmyIsSavedWhenTheTeamScreenIsLeft()
    {
        GameFixture.LogIn();
        Open(SID.EditController);
        string edit = Sub + "EditController";
        Send(edit + "/EditMainUI/HeroContainers1/EditHeroCard(Clone)", "BtnArmy");
        string card = edit + "/EditArmyPanel(Clone)/LayoutGroup/itemContainer/item [1]";
        int picked = GameObject.Find(card).GetComponent<EditArmyCard>().TecID;
        // The click path is quoted because it holds "item [1]".
        GamePlayer.Execute("click \"" + card + "/ArmyPoint/RRContainer/Content/PlayerSmallCardV2(Clone)/UIBtn\"", TextWriter.Null);
        GamePlayer.Execute("click " + edit + "/EditArmyPanel(Clone)/SelectBtn", TextWriter.Null);
        StandInPlayer.Run(1f);
        // SelectBtn closes the army panel.
        Assert.Null(GameObject.Find(edit + "/EditArmyPanel(Clone)"));

        Open(SID.MapController);

        // Leaving for the map saves the team, so slot 1's TecId must then be the picked army.
        Assert.Equal(picked, (int)PlayerData.GetPlayerTeamDatas(PlayerData.CurrectTeamNum).TecId[1]);
        Assert.Equal(0, StandInPlayer.ErrorCount);
    }

    [Fact]
    public void TheHeroListDevelopAndCollectionGoWhenAnotherScreenOpens()
    {
        GameFixture.LogIn();
        foreach (SID sid in new[] { SID.PlayerListController, SID.DevelopController, SID.CollectionController })
        {
            Open(sid);
            Open(SID.CityController);
            // Each of the three screens must be gone once the city opens.
            Assert.Null(GameObject.Find(Sub + sid));
        }
        Assert.Equal(0, StandInPlayer.ErrorCount);
    }

    [Fact]
    public void TheAwakeningInfoShowsARowAStarAndSwitchesTabs()
    {
        GameFixture.LogIn();
        Open(SID.FireController);
        int star = PlayerData.GetPlayerByPlayerId(GameObject.Find(Item(SID.FireController, 0)).GetComponent<BoxSmallCard>().PID).Star;
        Send(Item(SID.FireController, 0) + "/Position/RRContainer/Content/PlayerSmallCardV2(Clone)", "OnLongPressDown");
        Send("Canvas/RRContainer/Content/PlayerBigCardV2(Clone)", "OnClickBreakStone");
        string info = "Canvas/BreakthroughEvolution(Clone)", rows = info + "/UIObj0/Scroll/itemContainer";
        // The rows count equals the hero's star, and the last row's title holds that star.
        Assert.Equal(star, GameObject.Find(rows).transform.childCount);
        Assert.Contains(star.ToString(), GameObject.Find(rows + "/item [" + (star - 1) + "]/TitleTxt").GetComponent<Text>().text);
        Assert.Equal(("生命力", "+10%"), (GameObject.Find(rows + "/item [0]/SkillTxt").GetComponent<Text>().text, GameObject.Find(rows + "/item [0]/UpgradeTxt").GetComponent<Text>().text));

        GamePlayer.Execute("click " + info + "/Tabs/Button2/NormalButton", TextWriter.Null);

        var panels = GameObject.Find(info).GetComponent<PlayerAwakeInfo>().UIObj;
        // The second tab shows panel 1 and hides panel 0.
        Assert.False(panels[0].activeSelf);
        Assert.True(panels[1].activeSelf);
        GamePlayer.Execute("click " + info + "/BtnClose", TextWriter.Null);
        Assert.Null(GameObject.Find(info));
        Assert.Equal(0, StandInPlayer.ErrorCount);
    }

    [Fact]
    public void TheCollectionShowsEachStarsCollectedMissingAndPercent()
    {
        GameFixture.LogIn();

        Send(Sub + "MapController", "OnCollection");

        var texts = Enumerable.Range(1, 5).Select(s => GameObject.Find(Sub + "CollectionController/StarTxt" + s).GetComponent<Text>().text);
        // Each star reads collected / missing / percent, with the percent truncated: 1 of 2 gives
        // 50, 2 of 3 gives 66, and 10 of 58 gives 17.
        Assert.Equal(new[] { "1 / 1 / 50%", "2 / 1 / 66%", "10 / 48 / 17%", "4 / 0 / 100%", "1 / 0 / 100%" }, texts);
        Assert.Equal(0, StandInPlayer.ErrorCount);
    }

    [Fact]
    public void TheHeroListShowsTheHeroesInTheChosenSort()
    {
        GameFixture.LogIn();
        string pid = PlayerData.GetHeroList.Last();
        // The last hero is raised to level 5; the sort picked through Sort2 is expected to put it
        // at row 0.
        PlayerData.ResetPlayerLevel(pid, 5);

        Open(SID.PlayerListController);
        Send(Sub + "PlayerListController", "OnClickFilter");
        foreach (string button in new[] { "Sort2", "BtnOk" })
        {
            GamePlayer.Execute("click Canvas/PlayerClassifyUI(Clone)/" + button, TextWriter.Null);
        }
        StandInPlayer.Run(2f);

        Assert.Equal(pid, GameObject.Find(Item(SID.PlayerListController, 0)).GetComponent<BoxSmallCard>().PID);
        // The sorted list keeps every hero.
        Assert.Equal(PlayerData.GetHeroList.Count, GameObject.Find(Sub + "PlayerListController/LayoutGroup/itemContainer").transform.childCount);
        Assert.Equal(0, StandInPlayer.ErrorCount);
    }

    [Fact]
    public void TheSortPanelShowsOnlyTheSortsOfTheListItOpensFrom()
    {
        GameFixture.LogIn();
        var opened = new List<string>();
        foreach (var (sid, sort) in new[] { (SID.FireController, "OnClickFilter"), (SID.DiplomacyController, "OnSortList"), (SID.HeroExchangeController, "OnSortList") })
        {
            Open(sid);
            Send(Sub + sid, sort);
            var panel = GameObject.Find("Canvas/PlayerClassifyUI(Clone)").transform;
            // The names of the active children starting with "Sort" are joined by spaces, so a
            // list with no sorts gives an empty string.
            opened.Add(string.Join(" ", panel.Cast<Transform>().Where(t => t.gameObject.activeSelf && t.name.StartsWith("Sort")).Select(t => t.name)));
            Send("Canvas/PlayerClassifyUI(Clone)", "OnClickCancel");
        }
        // Each list shows its own sorts, and the hero exchange list shows none.
        Assert.Equal(new[] { "Sort1 Sort2 Sort3 Sort4 Sort5 Sort6 Sort7", "Sort21 Sort22 Sort23 Sort24 Sort25", "" }, opened);
        Assert.Equal(0, StandInPlayer.ErrorCount);
    }

    [Fact]
    public void TheSortPanelReSortsAndFiltersTheListItOpensFrom()
    {
        GameFixture.LogIn();
        Open(SID.EnhanceController);
        Send(Sub + "EnhanceController", "OnClickFilter");
        foreach (string button in new[] { "Sort5", "Attribute2", "BtnOk" })
        {
            GamePlayer.Execute("click Canvas/PlayerClassifyUI(Clone)/" + button, TextWriter.Null);
        }
        StandInPlayer.Run(2f);

        var rows = GameObject.Find(Sub + "EnhanceController/LayoutGroup/itemContainer").GetComponentsInChildren<BoxSmallCard>()
            .Select(c => PlayerData.GetPlayerByPlayerId(c.PID)).ToList();
        // Attribute2 in this filter drops the red heroes, so the rows count is the non-red heroes.
        Assert.Equal(PlayerData.GetHeroList.Count(p => PlayerData.GetPlayerByPlayerId(p).Attribute != PlayerAttribute.Red), rows.Count);
        Assert.DoesNotContain(rows, h => h.Attribute == PlayerAttribute.Red);
        // Heroes in the current team are left out of the order check; the rest must be sorted by
        // kind and then attack, both descending.
        var rest = rows.Where(h => !PlayerData.IsInNowTeam(h.PlayerId)).ToList();
        Assert.Equal(rest.OrderByDescending(h => h.Kind).ThenByDescending(h => h.Atk).Select(h => h.Atk), rest.Select(h => h.Atk));
        Assert.Null(GameObject.Find("Canvas/PlayerClassifyUI(Clone)"));
        Assert.Equal(0, StandInPlayer.ErrorCount);
    }
}
