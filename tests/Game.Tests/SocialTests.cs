/*
 * Covers alliances and the diplomacy screen: invitations, creating, searching, member positions,
 * the shrine, ranking and chat, then friends, player search and the Facebook page. Helpers build
 * scene paths from constants for each nested alliance view and reach screens by sending handler
 * names; each Send runs two seconds. LogIn collects every logged error or exception into s_errors,
 * so NoErrors can print them when the count is not zero. LogIn and Dispose both set
 * RID450Request.newCreate back to false, so every test starts without an alliance.
 */
using System.IO;
using System.Linq;
using Assets.Alliance.Scripts;
using Assets.Alliance.Scripts.Enums;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("game")]
public class SocialTests : System.IDisposable
{
    /// <summary>
    /// Scene paths: None is the no-alliance screen, In holds the views of a joined alliance, Lobby
    /// sits inside In, and Message is the shared system dialog.
    /// </summary>
    const string Alliance = "Canvas/SubUI/AllianceController/UIPos";
    const string None = Alliance + "/AllianceNoneUI(Clone)";
    const string In = Alliance + "/AllianceInUI(Clone)/UIPos";
    const string Lobby = In + "/AllianceLobbyUI(Clone)";
    const string Message = "MainCanvas/SystemMsgLayer/MessageNormal";
    const string Diplomacy = "Canvas/SubUI/DiplomacyController";

    /// <summary>
    /// Static because KeepError is a static handler; LogIn empties it at the start of each test.
    /// </summary>
    static string s_errors = "";

    /// <summary>
    /// Leaves RID450's debug reply at "no alliance" for the other tests' logins.
    /// </summary>
    public void Dispose()
    {
        RID450Request.newCreate = false;
    }

    static void KeepError(string message, string stack, LogType type)
    {
        // Everything except plain logs and warnings is kept, so errors, asserts and exceptions all
        // reach the failure text.
        if (type != LogType.Log && type != LogType.Warning)
        {
            s_errors += message + "\n" + stack + "\n";
        }
    }

    static void NoErrors()
    {
        // The collected text is the failure message, so a failing test prints the errors and their
        // stacks.
        Assert.True(StandInPlayer.ErrorCount == 0, s_errors);
    }

    static void LogIn()
    {
        // Removing before adding keeps exactly one subscription, since tests log in again and
        // again. Removing a handler that is not attached does nothing.
        StandInPlayer.LogReceived -= KeepError;
        StandInPlayer.LogReceived += KeepError;
        s_errors = "";
        // The debug reply of RID450 answers "no alliance" until its first call, as in a fresh run.
        RID450Request.newCreate = false;
        GameFixture.LogIn();
    }

    static void Send(string path, string method, string arg = null)
    {
        // The optional arg goes after the method name for handlers that take one value, such as a
        // tab index or typed text.
        GamePlayer.Execute("send \"" + path + "\" " + method + (arg != null ? " " + arg : ""), TextWriter.Null);
        StandInPlayer.Run(2f);
    }

    static string TextAt(string path)
    {
        return GameObject.Find(path).GetComponent<Text>().text;
    }

    static void OpenFromCity(string method)
    {
        Send("Canvas/SubUI/MapController", "OpenCity");
        Send("Canvas/SubUI/CityController", method);
    }

    /// <summary>
    /// Switches the no-alliance screen to tab 1, where the recommendations show, and opens the
    /// create form. A null name leaves the input empty so the form's button state can be checked.
    /// </summary>
    static void OpenCreate(string name)
    {
        OpenFromCity("GoAlliance");
        Send(None, "OnSwitchType", "1");
        Send(None + "/UIPos/AllianceRecommandUI(Clone)", "OnCreateAlliance");
        if (name != null)
        {
            Send("Canvas/AllianceCreateUI(Clone)/InputNameObj", "OnInputChange", name);
        }
    }

    /// <summary>
    /// A name that passes the checks must lead to the lobby. Most later tests build on the alliance
    /// created here.
    /// </summary>
    static void CreateAlliance()
    {
        OpenCreate("測試聯盟");
        Send("Canvas/AllianceCreateUI(Clone)", "OnCreate");
        Assert.NotNull(GameObject.Find(Lobby));
    }

    /// <summary>
    /// Path of a row in a list's itemContainer; Row(list, 2) ends in "item [2]".
    /// </summary>
    static string Row(string list, int index)
    {
        return list + "/LayoutGroup/itemContainer/item [" + index + "]";
    }

    [Fact]
    public void WithoutAllianceTheScreenOpensOnTheInvitations()
    {
        // Without an alliance the screen opens on the invitations. The first row names the first
        // inviting alliance, and the row count equals the invite list's ListLength.
        LogIn();
        OpenFromCity("GoAlliance");

        string invites = None + "/UIPos/AllianceInvitUI(Clone)";
        Assert.Equal("聯盟", TextAt("Canvas/SubUI/AllianceController/UITitle(Clone)/Title"));
        Assert.Equal("聯盟機器人1", TextAt(Row(invites, 0) + "/NameTxt"));
        Assert.Equal(AllianceConfig.ThisUIData.InvitePageData.ListLength, GameObject.Find(invites + "/LayoutGroup/itemContainer").transform.childCount);
        NoErrors();
    }

    [Fact]
    public void CreatingAnAllianceOpensItsLobby()
    {
        LogIn();
        CreateAlliance();

        // The new alliance shows in its lobby, the create form is gone and the player holds
        // CHAIRMAN.
        Assert.Equal("聯盟機器人", TextAt(Lobby + "/NameTxt"));
        Assert.Equal("聯盟大廳", TextAt(Lobby + "/UITitle(Clone)/Title"));
        Assert.Null(GameObject.Find("Canvas/AllianceCreateUI(Clone)"));
        Assert.Equal(PositionType.CHAIRMAN, AllianceConfig.ThisUIData.UserDta.Position);
        NoErrors();
    }

    [Fact]
    public void TheAllianceNameIsCheckedBeforeCreating()
    {
        LogIn();
        // With an empty name the OK button stays disabled, and any typed name enables it. The
        // check on OnCreate refuses both a filtered word and a symbol with the same message,
        // keeping the form open and no lobby built.
        OpenCreate(null);
        string create = "Canvas/AllianceCreateUI(Clone)";
        Assert.False(GameObject.Find(create + "/OkBtn").GetComponent<Button>().interactable);

        Send(create + "/InputNameObj", "OnInputChange", "大笨蛋聯盟");
        Assert.True(GameObject.Find(create + "/OkBtn").GetComponent<Button>().interactable);
        Send(create, "OnCreate");
        Assert.Equal("名稱含有不當文字或符號", TextAt(Message + "/Content"));
        Send(Message, "OnEnter");

        Send(create + "/InputNameObj", "OnInputChange", "聯盟!");
        Send(create, "OnCreate");
        Assert.Equal("名稱含有不當文字或符號", TextAt(Message + "/Content"));
        Assert.NotNull(GameObject.Find(create));
        Assert.Null(GameObject.Find(Lobby));
    }

    [Fact]
    public void TheCreateFormShowsTheLevelAndMoneyItNeeds()
    {
        LogIn();
        OpenFromCity("GoAlliance");
        Send(None, "OnSwitchType", "1");
        // Level 10 is set before the form opens, so the required level 20 is drawn in red. The
        // money line shows the cost with a thousands separator.
        Common.Data.PBDatas.UserData.Level = 10;
        Send(None + "/UIPos/AllianceRecommandUI(Clone)", "OnCreateAlliance");

        Assert.Equal("<color=red>等級 20</color>", TextAt("Canvas/AllianceCreateUI(Clone)/LevelTxt"));
        Assert.Equal("1,000", TextAt("Canvas/AllianceCreateUI(Clone)/MoneyTxt"));
    }

    [Fact]
    public void JoiningFromAnInvitationEntersTheAlliance()
    {
        LogIn();
        OpenFromCity("GoAlliance");
        // Opening the first invitation's info and pressing add joins that alliance: the info
        // closes, the lobby opens and AllianceId becomes non-zero.
        Send(Row(None + "/UIPos/AllianceInvitUI(Clone)", 0), "OnClickInfo");
        Assert.Equal("聯盟機器人", TextAt("Canvas/AllianceInfoUI(Clone)/AllianceNameTxt"));

        Send("Canvas/AllianceInfoUI(Clone)/BtnStatusObj1", "OnAdd");

        Assert.Null(GameObject.Find("Canvas/AllianceInfoUI(Clone)"));
        Assert.NotNull(GameObject.Find(Lobby));
        Assert.NotEqual(0, AllianceConfig.ThisUIData.UserDta.AllianceId);
        NoErrors();
    }

    [Fact]
    public void AFullAllianceCannotBeJoinedFromTheRecommendations()
    {
        LogIn();
        OpenFromCity("GoAlliance");
        // The info is built from a hand-written server array and opened as a recommendation. It
        // must show the full-alliance hint and a disabled add button.
        var info = new AllianceInfoData(Json.Parse("[[7,\"滿員聯盟\",1,50,0],1,\"\",[]]"));
        AllianceInfoUI.addObject(MainControl.NowCanvas, AllianceRowInfoUIType.RECOMMAND, info);
        StandInPlayer.Run(1f);

        Assert.Equal("聯盟人數已滿", TextAt("Canvas/AllianceInfoUI(Clone)/BtnStatusObj0/NoAddHintTxt"));
        Assert.False(GameObject.Find("Canvas/AllianceInfoUI(Clone)/BtnStatusObj0/AddBtn").GetComponent<Button>().interactable);
    }

    [Fact]
    public void RefusingAllInvitationsEmptiesTheList()
    {
        LogIn();
        OpenFromCity("GoAlliance");
        // Refusing all asks for confirmation first. Accepting empties the invite list, shows the
        // recommendations and removes the invite hint.
        Send(None + "/UIPos/AllianceInvitUI(Clone)", "OnRefuseAll");
        Assert.Equal("確定要拒絕全部邀請嗎？", TextAt(Message + "/Content"));

        Send(Message, "OnEnter");

        Assert.Equal(0, AllianceConfig.ThisUIData.InvitePageData.ListLength);
        Assert.NotNull(GameObject.Find(None + "/UIPos/AllianceRecommandUI(Clone)"));
        Assert.Null(GameObject.Find(None + "/InviteHintObj"));
        NoErrors();
    }

    [Fact]
    public void SearchingListsTheAlliancesAndRefusesFilteredWords()
    {
        LogIn();
        OpenFromCity("GoAlliance");
        Send(None, "OnSwitchType", "1");
        // The search view opens listing alliances. A filtered word is refused with a message,
        // while an allowed word lists the matching alliance first.
        string search = None + "/UIPos/AllianceRecommandUI(Clone)/UIPos/AllianceSearchListUI(Clone)";
        Assert.Equal("聯盟機器人1", TextAt(Row(search, 0) + "/NameTxt"));

        Send(search + "/InputObj", "OnInputChange", "笨蛋");
        Send(search, "OnSearch");
        Assert.Equal("名稱含有不當文字或符號", TextAt(Message + "/Content"));
        Send(Message, "OnEnter");

        Send(search + "/InputObj", "OnInputChange", "機器人");
        Send(search, "OnSearch");
        Assert.Equal("聯盟機器人1", TextAt(Row(search, 0) + "/NameTxt"));
        NoErrors();
    }

    /// <summary>
    /// The member list's row of a member (the list is sorted when it opens).
    /// </summary>
    static string MemberRow(AllianceMemberData member)
    {
        // IndexOf into MemberData is the row index only because the list is sorted when it opens.
        return Row("Canvas/AllianceMemberListUI(Clone)", AllianceConfig.ThisUIData.UserDta.AllianceData.MemberData.IndexOf(member));
    }

    [Fact]
    public void TheChairmanAppointsAMemberViceChairman()
    {
        LogIn();
        CreateAlliance();
        var member = AllianceConfig.ThisUIData.UserDta.AllianceData.MemberData[0];
        // The first member is set to MEMBER so the vice option applies. Confirming changes
        // PositionId on that same object and closes the settings menu.
        member.PositionId = (int)PositionType.MEMBER;
        Send(Lobby, "OnClickMain");
        Send(MemberRow(member), "OnClick");
        Send("Canvas/AllianceMemberSettingUI(Clone)/SettingsPos", "OnClickVice");
        Assert.Equal("確定要任命[" + member.Name + "]為副盟主嗎？", TextAt(Message + "/Content"));

        Send(Message, "OnEnter");

        Assert.Equal((int)PositionType.VICE_CHAIRMAN, member.PositionId);
        Assert.Null(GameObject.Find("Canvas/AllianceMemberSettingUI(Clone)"));
        NoErrors();
    }

    [Fact]
    public void EachPositionMayOnlyManageTheMembersBelowIt()
    {
        LogIn();
        CreateAlliance();
        var member = AllianceConfig.ThisUIData.UserDta.AllianceData.MemberData[0];
        var vice = AllianceConfig.ThisUIData.UserDta.AllianceData.MemberData[1];
        member.PositionId = (int)PositionType.MEMBER;
        vice.PositionId = (int)PositionType.VICE_CHAIRMAN;
        Send(Lobby, "OnClickMain");
        string menu = "Canvas/AllianceMemberSettingUI(Clone)/SettingsPos";

        // As chairman, the MEMBER's menu offers expelling and handing over without the
        // no-permission suffix, and demotion with it, since a MEMBER cannot be lowered.
        Send(MemberRow(member), "OnClick");
        Assert.Equal("逐出聯盟", TextAt(menu + "/LayOffTxt"));
        Assert.Equal("讓出盟主", TextAt(menu + "/ChairmanTxt"));
        Assert.Equal("降為成員 [無權限]", TextAt(menu + "/RemoveTxt"));
        Send("Canvas/AllianceMemberSettingUI(Clone)", "OnClose");

        // As LEADER, every option on the vice chairman's menu carries the suffix: expel, appoint
        // and hand over.
        AllianceConfig.ThisUIData.UserDta.Position = PositionType.LEADER;
        Send(MemberRow(vice), "OnClick");
        Assert.Equal("逐出聯盟 [無權限]", TextAt(menu + "/LayOffTxt"));
        Assert.StartsWith("任命副盟主", TextAt(menu + "/ViceTxt"));
        Assert.EndsWith("[無權限]", TextAt(menu + "/ViceTxt"));
        Assert.Equal("讓出盟主 [無權限]", TextAt(menu + "/ChairmanTxt"));
    }

    [Fact]
    public void QuittingTheAllianceReturnsToTheRecommendations()
    {
        LogIn();
        CreateAlliance();
        Send(Lobby, "OnClickMain");
        // Leaving asks for confirmation. Accepting clears AllianceId and returns to the
        // recommendations.
        Send("Canvas/AllianceMemberListUI(Clone)", "OnQuite");
        Assert.Equal("確定要離開聯盟嗎？", TextAt(Message + "/Content"));

        Send(Message, "OnEnter");

        Assert.Equal(0, AllianceConfig.ThisUIData.UserDta.AllianceId);
        Assert.NotNull(GameObject.Find(None + "/UIPos/AllianceRecommandUI(Clone)"));
        NoErrors();
    }

    [Fact]
    public void TheSettingsChangeTheBadgeAndTheBoard()
    {
        LogIn();
        CreateAlliance();
        Send(Lobby, "OnSettings");
        Send("Canvas/AllianceSettingUI(Clone)", "OnChangeBadge");
        string badges = "Canvas/AllianceBadgeUI(Clone)";
        // Row 4 of the badge list is locked and row 2 is open.
        Assert.True(GameObject.Find(Row(badges, 4)).transform.Find("LockObj").gameObject.activeSelf);
        Assert.False(GameObject.Find(Row(badges, 2)).transform.Find("LockObj").gameObject.activeSelf);

        // Choosing row 2 sets Badge to 3, so rows count from 0 while badge numbers start at 1. The
        // new board text shows in the lobby once the settings close.
        Send(Row(badges, 2), "OnClick");
        Send(badges, "OnChange");
        Send("Canvas/AllianceSettingUI(Clone)/InputBoardObj", "OnInputChange", "新的公告");
        Send("Canvas/AllianceSettingUI(Clone)", "OnChange");

        Assert.Null(GameObject.Find("Canvas/AllianceSettingUI(Clone)"));
        Assert.Equal(3, AllianceConfig.ThisUIData.UserDta.AllianceData.Info.Badge);
        Assert.Equal("新的公告", TextAt(Lobby + "/BoardTxt"));
        NoErrors();
    }

    /// <summary>
    /// Opens the shrine's exchange page on a fixed list: an item for 4 stones, one for 20, one sold out.
    /// </summary>
    static string OpenExchange()
    {
        LogIn();
        CreateAlliance();
        Send(Lobby, "OnClickShrine");
        string shrine = In + "/AllianceShrineUI(Clone)/UIPos";
        Assert.Equal("10/1000", TextAt(shrine + "/AllianceShrineMainUI(Clone)/LadderPercentTxt"));
        Send(shrine + "/AllianceShrineMainUI(Clone)", "OnClickExchange");
        // The fixed list is set after the exchange page opens. Going to the donate page and back
        // opens the exchange page again, which shows the list.
        AllianceConfig.ThisUIData.ShrineData.SetItemData(Json.Parse("[[1,[14,12,100],[43,0,4],1],[2,[14,13,50],[43,0,20],1],[3,[14,21,10],[43,0,1],0]]"));
        Send(shrine + "/AllianceShrineExchangeUI(Clone)", "OnClickDonate");
        Send(shrine + "/AllianceShrineDonateUI(Clone)", "OnClickExchange");
        return shrine + "/AllianceShrineExchangeUI(Clone)";
    }

    [Fact]
    public void TheShrineExchangesWishStonesForItsItems()
    {
        string exchange = OpenExchange();
        int stones = Common.Data.PBDatas.UserData.WishStone;
        Assert.Equal("蒂亞結晶12", TextAt(Row(exchange, 0) + "/ItemName"));

        // Exchanging the first row, the 4-stone item, lowers WishStone, and the page's counter
        // shows the new value.
        Send(Row(exchange, 0), "OnClickExchange");

        Assert.True(Common.Data.PBDatas.UserData.WishStone < stones);
        Assert.Equal(Common.Data.PBDatas.UserData.WishStone.ToString(), TextAt(exchange + "/WishStoneTxt"));
        NoErrors();
    }

    [Fact]
    public void AnExchangeNeedsItsStonesAndStock()
    {
        string exchange = OpenExchange();

        // With 10 stones, the 4-stone row is enabled and the 20-stone row disabled. The sold-out
        // row is disabled though it costs only 1.
        Assert.Equal(10, Common.Data.PBDatas.UserData.WishStone);
        Assert.True(GameObject.Find(Row(exchange, 0) + "/RecruitBtn").GetComponent<Button>().interactable);
        Assert.Equal("20", TextAt(Row(exchange, 1) + "/RecruitFee"));
        Assert.False(GameObject.Find(Row(exchange, 1) + "/RecruitBtn").GetComponent<Button>().interactable);
        Assert.False(GameObject.Find(Row(exchange, 2) + "/RecruitBtn").GetComponent<Button>().interactable);
    }

    [Fact]
    public void TheRankingShowsTheTopAlliancesAndOurOwn()
    {
        LogIn();
        CreateAlliance();
        Send(Lobby, "OnClickRank");
        string rank = In + "/AllianceRankUI(Clone)";
        // Tab 1 of the ranking lists the alliances from rank 1, and the SelfInfo row names the
        // player's own alliance with a rank filled in.
        Send(rank, "OnSwitchType", "1");

        string list = rank + "/UIPos/AllianceRankInUI(Clone)";
        Assert.Equal("1", TextAt(Row(list, 0) + "/RankTxt"));
        Assert.Equal("自己的聯盟名稱", TextAt(list + "/SelfInfo/NameTxt"));
        Assert.NotEqual("", TextAt(list + "/SelfInfo/RankTxt"));
        NoErrors();
    }

    [Fact]
    public void TheChatFetchesAndSendsMessages()
    {
        LogIn();
        CreateAlliance();
        Send(Lobby, "OnClickChat");
        string chat = In + "/AllianceChatUI(Clone)";
        Assert.Equal("聯盟聊天", TextAt(chat + "/UITitle(Clone)/Title"));
        // Opening the chat fetches at least one message. Sending clears the input field.
        Assert.NotEmpty(AllianceConfig.ThisUIData.ChatData.MessageLists);

        Send(chat + "/InputChatObj", "OnInputChange", "大家好");
        Send(chat, "OnClickSendMessage");

        Assert.Equal("", GameObject.Find(chat + "/InputChatObj/AllianceInpute").GetComponent<InputField>().text);
        NoErrors();
    }

    static Assets.Common.Scripts.Datas.UIData.DiplomacyUIData DiplomacyData
    {
        // The as cast returns null when the stored UI data is not DiplomacyUIData.
        get { return Common.Data.PBDatas.UIDatas.UI(SID.DiplomacyController) as Assets.Common.Scripts.Datas.UIData.DiplomacyUIData; }
    }

    [Fact]
    public void TheDiplomacyScreenListsTheFriends()
    {
        LogIn();
        OpenFromCity("GoDiplomacy");

        // Only NORMAL and FOLLOW friends are shown. The subtitle reads that count over FriendMax,
        // the page holds one child per shown friend, and the player's own puzzle text reads 80%.
        var shown = DiplomacyData.FriendDataList.Where(f => f.Friendship == FriendshipType.NORMAL || f.Friendship == FriendshipType.FOLLOW).ToList();
        Assert.NotEmpty(shown);
        Assert.Equal("好友 " + shown.Count + "/" + Common.Data.PBDatas.UserData.FriendMax, TextAt(Diplomacy + "/SubTitleTxt"));
        Assert.Equal(shown.Count, GameObject.Find(Diplomacy + "/FriendPage/_ScrollRect/itemContainer").transform.childCount);
        Assert.Equal("80%", GameObject.Find(Diplomacy).GetComponent<DiplomacyController>()._txtSelfPuzzle.text);
        NoErrors();
    }

    [Fact]
    public void ASearchedPlayerIsAddedThenDeleted()
    {
        LogIn();
        OpenFromCity("GoDiplomacy");
        // The id is set on the field and also passed as the argument, then four more seconds let
        // the search reply arrive before SearchMode is checked.
        GameObject.Find(Diplomacy).GetComponent<DiplomacyController>()._txtMessage.text = "1001";
        Send(Diplomacy, "OnEnterInput", "1001");
        StandInPlayer.Run(4f);
        var page = GameObject.Find(Diplomacy).GetComponent<DiplomacyController>().FriendPage;
        Assert.True(page.SearchMode, s_errors);
        Assert.Equal(DiplomacyData.SearchDataList.Count, page._SortList.Count);
        var found = page._SortList[0];
        string title = TextAt(Diplomacy + "/SubTitleTxt");

        // What a row's click does: the check panel of that player.
        page.OnClickItem(found);
        Send("Canvas/DiplomacyCheckItem(Clone)", "OnClickAddFriend");
        Assert.Contains(found, DiplomacyData.FriendDataList);
        Assert.True(found.Friendship == FriendshipType.NORMAL || found.Friendship == FriendshipType.FOLLOW);

        int deleted = 0;
        // Counts Rid[233] log lines that also carry "status : 0"; exactly one must come from the
        // delete.
        System.Action<string, string, LogType> count = (m, st, t) => deleted += m.Contains("Rid[233]") && m.Contains("status : 0") ? 1 : 0;
        StandInPlayer.LogReceived += count;
        page.OnClickItem(found);
        Send("Canvas/DiplomacyCheckItem(Clone)", "OnClickDeleteFriend");
        StandInPlayer.LogReceived -= count;
        Assert.Equal(1, deleted);
        // After the delete the same entry holds STRENGE, and the subtitle is back to the text it
        // had before the add.
        Assert.Equal(FriendshipType.STRENGE, found.Friendship);
        Assert.Equal(title, TextAt(Diplomacy + "/SubTitleTxt"));
        NoErrors();
    }

    [Fact]
    public void TheChatRowsShowTheFetchedAndTheSentMessages()
    {
        LogIn();
        CreateAlliance();
        Send(Lobby, "OnClickChat");
        string rows = In + "/AllianceChatUI(Clone)/LayoutGroup/content";
        var messages = AllianceConfig.ThisUIData.ChatData.MessageLists;
        // The first row shows the text of the first fetched message, read from Data[1].
        Assert.Equal((string)messages[0].Data[1], TextAt(rows + "/Item 0/Pos/AllianceChatMg(Clone)/ContentTxt"));
        int fetched = messages.Count;

        // The sent line brings the chat server's notice, and the fetch it asks for shows the line.
        Send(In + "/AllianceChatUI(Clone)/InputChatObj", "OnInputChange", "明早集合");
        Send(In + "/AllianceChatUI(Clone)", "OnClickSendMessage");

        // The sent line adds two entries, the notice and the line itself. Rows stay one per
        // message, with the notice at index fetched and the line at fetched + 1.
        Assert.Equal(fetched + 2, messages.Count);
        Assert.Equal(messages.Count, GameObject.Find(rows).transform.childCount);
        Assert.NotNull(GameObject.Find(rows + "/Item " + fetched + "/Pos/AllianceChatNewHint(Clone)"));
        Assert.Equal("明早集合", TextAt(rows + "/Item " + (fetched + 1) + "/Pos/AllianceChatMgSelf(Clone)/ContentTxt"));
        NoErrors();
    }

    static DiplomacyController OpenFacebookPage()
    {
        LogIn();
        OpenFromCity("GoDiplomacy");
        var controller = GameObject.Find(Diplomacy).GetComponent<DiplomacyController>();
        // Calls TabSwitch with Button3's TabButton directly, then runs two seconds for the
        // Facebook page to build.
        controller.TabSwitch(GameObject.Find(Diplomacy + "/Button3").GetComponent<Cyrevio.UI.TabButton>());
        StandInPlayer.Run(2f);
        return controller;
    }

    [Fact]
    public void WithoutFacebookTheBindIsOfferedAndTheLoginRefused()
    {
        var controller = OpenFacebookPage();
        Assert.NotNull(GameObject.Find(Diplomacy + "/FBLoginTip"));
        int binds = 0;
        // Counts Rid[2] log lines, which stand for bind requests; the test requires none.
        System.Action<string, string, LogType> count = (m, st, t) => binds += m.Contains("Rid[2]") ? 1 : 0;
        StandInPlayer.LogReceived += count;

        // What the prompt's button does.
        controller.FBPage.OnClickFBLogin();
        StandInPlayer.Run(1f);
        // Messages are compared with the configured PBSettingsV3 strings looked up by id, not with
        // fixed text.
        Assert.Equal(Common.Settings.PBSettingsV3.String[16029].Msg, TextAt(Message + "/Content"));
        Send(Message, "OnEnter");
        StandInPlayer.LogReceived -= count;

        // The stand-in SDK has no network: the login ends cancelled, so no bind is sent.
        Assert.Equal(Common.Settings.PBSettingsV3.String[16019].Msg, TextAt(Message + "/Content"));
        Assert.Equal(0, binds);
        Assert.NotNull(GameObject.Find(Diplomacy + "/FBLoginTip"));
        // The manager logs the SDK's error answer as an error; nothing throws.
        Assert.DoesNotContain("Exception", s_errors);
    }

    [Fact]
    public void WithoutFacebookNoFriendGiftCanBeClaimed()
    {
        var controller = OpenFacebookPage();
        // Without Facebook the friend list is empty. The gift panel's receive button is disabled
        // and its text is string 4211 combined with FBGiftMax.
        Assert.Empty(DiplomacyData.FBFriend.FBFriendDataList);

        controller.FBPage.OpenFBGiftPanel();
        StandInPlayer.Run(1f);

        var panel = GameObject.Find("Canvas/DiplomacyFBGiftPanel(Clone)").GetComponent<DiplomacyFBGiftPanel>();
        Assert.False(panel.ReceiveBtn.interactable);
        Assert.Equal(Common.Settings.PBSettingsV3.String[4211].Msg.ExCombineString(DiplomacyData.FBFriend.FBGiftMax), panel.CantReceiveTxt.text);
        NoErrors();
    }

    [Fact]
    public void DonatingACardToTheShrineAddsToItsTotal()
    {
        LogIn();
        CreateAlliance();
        Send(Lobby, "OnClickShrine");
        string shrine = In + "/AllianceShrineUI(Clone)/UIPos";
        Send(shrine + "/AllianceShrineMainUI(Clone)", "OnClickExchange");
        Send(shrine + "/AllianceShrineExchangeUI(Clone)", "OnClickDonate");
        string donate = shrine + "/AllianceShrineDonateUI(Clone)";
        // Card count and shrine total are read before the donation, so the asserts can expect one
        // card fewer and a higher total.
        int cards = Common.Data.PBDatas.PlayerData.GetPlayerNum;
        int total = AllianceConfig.ThisUIData.ShrineData.TotalDonate;

        // Selects the first card, then donates it through the shrine's own confirmation dialog.
        Send(Row(donate, 0), "OnClick");
        Send(donate, "OnClickDonate");
        Assert.Equal("確定捐獻嗎？", TextAt(donate + "/MessageCheckConfirm/Content"));
        Send(donate + "/MessageCheckConfirm", "OnEnter");

        Assert.True(AllianceConfig.ThisUIData.ShrineData.TotalDonate > total);
        Assert.Equal(cards - 1, Common.Data.PBDatas.PlayerData.GetPlayerNum);
        NoErrors();
    }

    [Fact]
    public void APreviewedPlayerIsInvitedToTheAlliance()
    {
        LogIn();
        CreateAlliance();
        // GetThirdInfo opens the preview panel for player 1001 on the current canvas. Its invite
        // button must answer with message 172 of the league strings.
        CoroutineV2.StartCoroutine(PreviewPlayerInfoPanel.GetThirdInfo(MainControl.NowCanvas, "1001", null));
        StandInPlayer.Run(2f);

        Send("Canvas/PreviewPlayerInfoPanel(Clone)", "OnClickInviteAlliance");

        Assert.Equal(Common.Settings.PBSettingsV3.League.String[172].Msg, TextAt(Message + "/Content"));
        NoErrors();
    }

    [Fact]
    public void TheFriendListIsSortedAndFilteredByTheChosenRule()
    {
        LogIn();
        OpenFromCity("GoDiplomacy");
        var page = GameObject.Find(Diplomacy).GetComponent<DiplomacyController>().FriendPage;
        // F_STAR with false sorts by star from high to low and keeps every friend.
        DiplomacyData._sortFriendData = new SortData(SelectSort.F_STAR, false);
        page.SortList();
        Assert.Equal(page._SortList.OrderByDescending(f => f.Player.Star).Select(f => f.Player.Star), page._SortList.Select(f => f.Player.Star));
        Assert.Equal(page.FriendDataList.Count, page._SortList.Count);

        int kept = (int)page._SortList[0].Player.Attribute;
        // An attribute list holding one value keeps only friends of that attribute.
        DiplomacyData._sortFriendData.Attribute = new System.Collections.Generic.List<int> { kept };
        page.SortList();
        Assert.NotEmpty(page._SortList);
        Assert.All(page._SortList, f => Assert.Equal(kept, (int)f.Player.Attribute));

        // An empty attribute list keeps no friend at all, rather than all of them.
        DiplomacyData._sortFriendData.Attribute.Clear();
        page.SortList();
        Assert.Empty(page._SortList);
    }
}
