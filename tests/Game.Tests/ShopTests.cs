/*
 * Covers the paying and spending screens: deposits, card packs, the small market, the main market,
 * the office turntable and mall, the hot spring, the bag and buffs, and the technology tabs. Two
 * checks need no screen: server item parsing and promotion ordering. Most tests log in and reach a
 * screen by sending handler names to scene paths with Send, which then runs three seconds of game
 * time. They assert on UI text and on the UserData and PlayerData counters before and after. Where
 * a request is otherwise invisible, a log listener counts it by its Rid tag.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Common.Scripts.Datas.UIData;
using Engine.Resource;
using Prime31;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Common.Data.PBDatas;
using Object = UnityEngine.Object;

[Collection("game")]
public class ShopTests
{
    /// <summary>
    /// Scene path of the deposit screen; its product rows are addressed as "item [n]" under the
    /// scroll container.
    /// </summary>
    const string Deposit = "Canvas/SubUI/MarketDepositController";

    static string TextAt(string path)
    {
        return GameObject.Find(path).GetComponent<Text>().text;
    }

    /// <summary>
    /// The path is quoted so names with spaces and brackets, such as "item [0]", stay one argument.
    /// Three seconds of game time follow so replies and opening effects finish before the caller
    /// asserts.
    /// </summary>
    static void Send(string path, string method)
    {
        GamePlayer.Execute("send \"" + path + "\" " + method, TextWriter.Null);
        StandInPlayer.Run(3f);
    }

    /// <summary>
    /// The office screen's UI data from the shared UIDatas store. The explicit cast throws if the
    /// entry under SID.OfficeController holds another non-null type.
    /// </summary>
    static OfficeUIData Office
    {
        get { return (OfficeUIData)UIDatas.UI(SID.OfficeController); }
    }

    /// <summary>
    /// Opens the deposit screen from the map, buys its first product and counts the receipts sent (RID502).
    /// </summary>
    static int BuyFirstDepositProduct()
    {
        GamePlayer.Execute("send Canvas/SubUI/MapController OnClickIAP", TextWriter.Null);
        // Waits until the first row exists, passing the error count as the failure text so a
        // failed load reports how many errors were logged.
        Assert.True(GameFixture.RunUntil(() => GameObject.Find(Deposit + "/_ScrollRect/itemContainer/item [0]") != null, 5f), StandInPlayer.ErrorCount.ToString());
        Assert.Equal("gold_1", TextAt(Deposit + "/_ScrollRect/itemContainer/item [0]/TxTitle"));
        Assert.Equal("NT$ 30", TextAt(Deposit + "/_ScrollRect/itemContainer/item [0]/TxCost"));

        int receipts = 0;
        // Each log line holding Rid[502] adds one, so a purchase that never completes returns 0.
        // The handler is removed right after the run so it counts nothing in later tests.
        System.Action<string, string, LogType> count = (message, stack, type) => receipts += message.Contains("Rid[502]") ? 1 : 0;
        StandInPlayer.LogReceived += count;
        GamePlayer.Execute("send \"" + Deposit + "/_ScrollRect/itemContainer/item [0]\" OnSendPurchase", TextWriter.Null);
        StandInPlayer.Run(3f);
        StandInPlayer.LogReceived -= count;
        return receipts;
    }

    /// <summary>
    /// Without the product being marked paid, the purchase takes its failed path: no receipt, gold
    /// unchanged and no reward panel.
    /// </summary>
    [Fact]
    public void AnUnpaidDepositPurchaseEndsInItsFailedPath()
    {
        GameFixture.LogIn();
        int gold = UserData.Gold;

        Assert.Equal(0, BuyFirstDepositProduct());

        Assert.Equal(gold, UserData.Gold);
        Assert.Null(Object.FindObjectOfType<SingleRewardPanel>());
        Assert.Equal(0, StandInPlayer.ErrorCount);
    }

    [Fact]
    public void APaidDepositPurchaseSendsItsReceiptAndShowsTheGrant()
    {
        GameFixture.LogIn();
        int gold = UserData.Gold;
        // Marking gold_1 paid before the purchase makes it succeed. One receipt is sent, gold
        // rises by 500 and the single reward panel names the currency.
        GoogleIAB.StandInMarkPaid("gold_1");

        Assert.Equal(1, BuyFirstDepositProduct());

        Assert.Equal(gold + 500, UserData.Gold);
        Assert.Equal("金幣", Object.FindObjectOfType<SingleRewardPanel>().RewardTxt.text);
        Assert.Equal(0, StandInPlayer.ErrorCount);
    }

    /// <summary>
    /// Row 0's one-card draw adds one card. The ten-card draw then leaves money at money - 10 - 90,
    /// the one draw's 10 plus 90 for the ten, so 500 would fall to 400.
    /// </summary>
    [Fact]
    public void CardPacksAreListedAndDrawOneAndTenCards()
    {
        GameFixture.LogIn();
        Send("Canvas/SubUI/MapController", "OnCardPack");
        const string Packs = "Canvas/SubUI/CardPackController/_ScrollRect/itemContainer/";
        Assert.Equal("苔光石10 抽", TextAt(Packs + "item [0]/OneResourceNum"));
        int cards = PlayerData.GetPlayerNum;
        int money = UserData.Money;
        // The header follows the pack in view: its stones and the cards held.
        Assert.Equal(money.ToString(), TextAt("Canvas/SubUI/CardPackController/StoneTxt"));
        Assert.Equal(cards + "/" + UserData.MaxCardSlot, TextAt("Canvas/SubUI/CardPackController/HoldCardAmountTxt"));

        Send(Packs + "item [0]", "OnSendBuyCardPack");
        Assert.Equal(cards + 1, PlayerData.GetPlayerNum);
        Send(Packs + "item [0]", "OnSendBuyTenCardPack");
        Assert.Equal(money - 10 - 90, UserData.Money);

        // The ten cards join the album as the player reveals them on the second panel.
        Send("Canvas/DrawCardPanelV2(Clone)#1", "PlayFirstEndingEffect");
        // Five seconds let the second panel's reveal finish. The ten drawn cards plus the single
        // one give cards + 11.
        StandInPlayer.Run(5f);
        Assert.NotNull(Object.FindObjectOfType<DrawCardPanelTen>());
        Assert.Equal(cards + 11, PlayerData.GetPlayerNum);
        Assert.Equal(0, StandInPlayer.ErrorCount);
    }

    /// <summary>
    /// Row 2's ten-card draw asks for more stones than the player has, so no card is added and the
    /// SimpleMarket opens with its shortage text. Its fourth row is then bought through a click
    /// command and the confirmation dialog, costing 100 money.
    /// </summary>
    [Fact]
    public void ADrawBeyondThePlayersStonesShowsTheSmallMarketThatBuysOne()
    {
        GameFixture.LogIn();
        Send("Canvas/SubUI/MapController", "OnCardPack");
        int cards = PlayerData.GetPlayerNum;

        Send("Canvas/SubUI/CardPackController/_ScrollRect/itemContainer/item [2]", "OnSendBuyTenCardPack");

        Assert.Equal(cards, PlayerData.GetPlayerNum);
        Assert.Equal("苔光石不足", Object.FindObjectOfType<SimpleMarket>()._txtDescribt.text);
        const string Row = "Canvas/SimpleMarket(Clone)/ScrollRect/itemContainer/item [3]";
        Assert.Equal("商品11", TextAt(Row + "/UIName"));
        int money = UserData.Money;

        GamePlayer.Execute("click \"" + Row + "/UIBuyBtn\"", TextWriter.Null);
        Assert.Equal("確定要購買 商品11 嗎？", Object.FindObjectOfType<MessageConfirm>().Content.text);
        Send("Canvas/MessageConfirm", "OnEnter");

        Assert.Equal(money - 100, UserData.Money);
        Assert.Equal(0, StandInPlayer.ErrorCount);
    }

    /// <summary>
    /// Buys the promotion, then buys item 3 and uses item 1 through their confirmations. Money
    /// falls by 100 in all and stamina rises by the sum 10 + 10 + 1. The market items are picked by
    /// Info.Id, so the order of the rows does not matter.
    /// </summary>
    [Fact]
    public void TheMarketShowsThePromotionAndBuysAndUsesItems()
    {
        GameFixture.LogIn();
        Send("Canvas/SubUI/MapController", "OpenCity");
        Send("Canvas/SubUI/CityController", "GoMarket");
        const string Promotion = "Canvas/SubUI/MarketController/PromotionPage/_PromotionItem/";
        Assert.Equal("促銷3", TextAt(Promotion + "UIDescription"));
        int money = UserData.Money;
        int stamina = UserData.Stamina;

        // TrimEnd drops the trailing slash so that the promotion object itself receives OnBuy.
        Send(Promotion.TrimEnd('/'), "OnBuy");
        // The click switches to the general page; the run lets its rows be built before
        // FindObjectsOfType collects them.
        GamePlayer.Execute("click Canvas/SubUI/MarketController/Tabs/Button2/NormalButton", TextWriter.Null);
        StandInPlayer.Run(3f);
        Assert.Equal("商品1", TextAt("Canvas/SubUI/MarketController/GeneralPage/MarketItemObj/UIName"));
        var items = Object.FindObjectsOfType<MarketItem>();
        items.First(x => x.Info.Id == 3).OnBuy();
        Assert.Equal("確定要購買 商品3 嗎？", Object.FindObjectOfType<MessageConfirm>().Content.text);
        Send("Canvas/MessageConfirm", "OnEnter");
        items.First(x => x.Info.Id == 1).OnUse();
        Assert.Equal("確定要使用 商品1 嗎？", Object.FindObjectOfType<MessageConfirm>().Content.text);
        Send("Canvas/MessageConfirm", "OnEnter");

        Assert.Equal(money - 100, UserData.Money);
        Assert.Equal(stamina + 10 + 10 + 1, UserData.Stamina);
        // Back from the market to the city it was opened from.
        Object.FindObjectOfType<MarketController>().OnReturn();
        StandInPlayer.Run(3f);
        Assert.NotNull(GameObject.Find("Canvas/SubUI/CityController"));
        Assert.Equal(0, StandInPlayer.ErrorCount);
    }

    [Fact]
    public void TheOfficeTurntableSendsAWorkerAndMovesOne()
    {
        GameFixture.LogIn();
        Send("Canvas/SubUI/MapController", "OpenCity");
        Send("Canvas/SubUI/CityController", "GoOffice");
        const string Turntable = "Canvas/SubUI/OfficeController/MainTurntablePanelNew";
        Assert.Equal("派遣武將 3/4", TextAt(Turntable + "/_btnTurntableTopTxt"));
        int gold = UserData.Gold;
        int internalPoints = UserData.Internal;

        // The top button fills the turntable list with four workers. Clicking the first player and
        // confirming the bottom button sends that worker and moves it.
        Send(Turntable, "ClickTurntableTopBtn");
        Assert.Equal(4, Office.TurntableData.TurntablePlayerList.Count);
        Send(Turntable + "/_playerGroup0/_playerItemList0", "OnClick");
        Send(Turntable, "ClickTurntableBottomBtn");
        Send("Canvas/MessageCheckConfirm", "OnEnter");
        StandInPlayer.Run(5f);

        // The reply moves the worker with no stars left: it leaves the board, and the yield is added.
        Assert.Equal(3, Office.TurntableData.TurntablePlayerList.Count);
        Assert.DoesNotContain(Office.TurntableData.TurntablePlayerList, x => x.PID == "60");
        Assert.Equal(gold + 10, UserData.Gold);
        // Sending and moving cost an internal point each.
        Assert.Equal(internalPoints - 2, UserData.Internal);
        Assert.Equal(0, StandInPlayer.ErrorCount);
    }

    [Fact]
    public void TheOfficeMallListsBuysAndResets()
    {
        GameFixture.LogIn();
        Send("Canvas/SubUI/MapController", "OpenCity");
        Send("Canvas/SubUI/CityController", "GoOffice");
        // The offline login gives each office point a random amount; police gets its own 150.
        UserData.AddOfficePoint((int)OfficePointItemType.POLICE, 150 - UserData.GetOfficePointNum(OfficePointItemType.POLICE));
        // Buying product 0 brings police points from 150 to 50, a cost of 100. ResetProduct then
        // refills the mall to three products for one internal point.
        Send("Canvas/SubUI/OfficeController", "ShowMallPage");
        const string Mall = "Canvas/SubUI/OfficeController/MainOfficeMallCentre";
        Assert.Equal("[治安] 官房商品12", TextAt(Mall + "/_officeProductItem1/_txtTitle"));
        int internalPoints = UserData.Internal;

        Send(Mall + "/_officeProductItem0", "BuyCallBack");
        Assert.Equal(50, UserData.GetOfficePointNum(OfficePointItemType.POLICE));
        Send(Mall, "ResetProduct");

        Assert.Equal(3, Office.MallData.ProductList.Count);
        Assert.Equal(internalPoints - 1, UserData.Internal);
        Assert.Equal(0, StandInPlayer.ErrorCount);
    }

    [Fact]
    public void TheHotSpringRefillsStamina()
    {
        GameFixture.LogIn();
        int stamina = UserData.Stamina;

        // The hot spring is offered from the map. Confirming adds the 50 stamina the message names
        // and shows the panel's TimeObj.
        Send("Canvas/SubUI/MapController/HotSpringPanel", "ClickReceiveHotSpring");
        Assert.Equal("泡溫泉可以恢復 50 點體力，要泡嗎？", TextAt("MainCanvas/SystemMsgLayer/MessageNormal/Content"));
        Send("MainCanvas/SystemMsgLayer/MessageNormal", "OnEnter");

        Assert.Equal(stamina + 50, UserData.Stamina);
        Assert.True(GameObject.Find("Canvas/SubUI/MapController/HotSpringPanel/TimeObj").activeSelf);
        Assert.Equal(0, StandInPlayer.ErrorCount);
    }

    [Fact]
    public void TheBagShowsTheResourcesAndTheBuffsPanelItsState()
    {
        GameFixture.LogIn();
        Send("Canvas/SubUI/MapController", "OpenCity");

        // Opens the resource bag and then the buff panel from the city. The bag must list at least
        // one resource, and without buffs the panel shows its empty text.
        Send("Canvas/SubUI/CityController", "CheckResouceBag");
        Send("Canvas/SubUI/CityController", "OpenBuff");

        Assert.True(Object.FindObjectOfType<ResourceBag>().ItemContainer.transform.childCount > 0);
        Assert.Equal("目前沒有增益效果", Object.FindObjectOfType<MapBuffState>().NoBuffTxt.text);

        // A buff bought at the jigsaw map's buff shop (piece p8) shows with that piece.
        Send("Canvas/MapBuffState(Clone)", "OnClose");
        Send("Canvas/MainMenuController", "OnClickMainBtn");
        // ClickJigsawPiece(8) opens that piece's buy-buff panel; the run lets it appear before
        // OnBuyBuff is sent.
        GameFixture.ClickJigsawPiece(8);
        StandInPlayer.Run(3f);
        Send("Canvas/SubUI/JigsawController/FootholdBuyBuffPanel(Clone)", "OnBuyBuff");
        Send("Canvas/MainMenuController", "GoToUI CityController");
        Send("Canvas/SubUI/CityController", "OpenBuff");

        var state = Object.FindObjectOfType<MapBuffState>();
        Assert.Equal("初始拼圖", state.JgNameTxt.text);
        Assert.Equal("第8塊", state.JsIndexTxt.text);
        Assert.Equal(0, StandInPlayer.ErrorCount);
    }

    [Fact]
    public void ServerEntriesBecomeTheItemsOfTheirTypeAndAnUnmappedTypeIsRefused()
    {
        GameFixture.LogIn();
        int gold = UserData.Gold;

        // The first number of each server entry picks the item type. AddResourceItemFromServer
        // turns type 1 with 500 into a GoldItem and adds the 500 gold. GetResoureItemFromServer
        // reads type 17's nested pair as an office point of type SKILL with count 420.
        var goldItem = ResourceManager.AddResourceItemFromServer(Json.Parse("[1,500]"));
        var point = ResourceManager.GetResoureItemFromServer(Json.Parse("[17,[2,420]]"));

        Assert.IsType<GoldItem>(goldItem);
        Assert.Equal(gold + 500, UserData.Gold);
        Assert.Equal(OfficePointItemType.SKILL, ((Common.MaterialItem.OfficePointItemDB)point).OfficePointType);
        Assert.Equal(420, ((Common.MaterialItem.OfficePointItemDB)point).Count);
        // Type 999 maps to no item, so parsing it throws InvalidOperationException.
        Assert.Throws<InvalidOperationException>(() => ResourceManager.GetResoureItemFromServer(Json.Parse("[999,1]")));
    }

    [Fact]
    public void PromotionsAreOrderedNewestFirstByTheirStartTime()
    {
        // Start times are 14-digit timestamp strings. UpTimeComparer puts the latest first, so the
        // March, February and January entries give ids 2, 3, 1.
        var promotions = new List<MarketPromotionPage.PromotionSimpleStruc>
        {
            new MarketPromotionPage.PromotionSimpleStruc(1, "20160101000000"),
            new MarketPromotionPage.PromotionSimpleStruc(2, "20160301000000"),
            new MarketPromotionPage.PromotionSimpleStruc(3, "20160201000000"),
        };

        promotions.Sort(new MarketPromotionPage.UpTimeComparer());

        Assert.Equal(new[] { 2, 3, 1 }, promotions.Select(x => x.Id));
    }

    [Fact]
    public void ATechnologyElementTabShowsThatElementsArmies()
    {
        GameFixture.LogIn();
        Send("Canvas/SubUI/MapController", "OpenCity");
        Send("Canvas/SubUI/CityController", "GoTechnology");

        // Picks the tab with a click command on its button; the two-second run lets the army rows
        // be rebuilt before they are counted.
        GamePlayer.Execute("click Canvas/SubUI/TechnologyController/_TechnologyMain/Tabs/Button3/NormalButton", TextWriter.Null);
        StandInPlayer.Run(2f);

        // The green tab: the player's one green army, in the archers' row.
        var card = Assert.Single(Object.FindObjectsOfType<TechnologyArmyCard>());
        Assert.Equal(PlayerAttribute.Green, card.TecStruct.SettingsData.Attribute);
        Assert.Equal("弓手", card.GetComponentInParent<TechnologyRow>().Name.text);
        Assert.Equal(0, StandInPlayer.ErrorCount);
    }
}
