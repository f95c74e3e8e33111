/*
 * Exercises the dialogue and story systems: dialogue on entering a screen, a hero stage's story
 * before its battle together with the progress it sends, the tutorial naming step, the guide
 * book's tabs, and the dialogue conditions along with the priority chain that picks among them.
 * Tests log in through GameFixture, open screens with ShowTheme or clicks, and advance simulated
 * frames with StandInPlayer.Run or GameFixture.RunUntil before reading scene objects and PBDatas.
 * Show and OpenNaming are the shared entry points, and OpenNaming walks the map guide up to the
 * naming panel. NoReplyServer records requests without answering them, so a test can check what
 * the game sent.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Common.Data;
using Dialogue;
using Dialogue.ConditionCheck;
using static Common.Settings.TablesV3.DialogueTable;
using Assets.Common.Scripts.Datas.UIData;
using Engine.Stage;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("game")]
public class StoryTests
{
    /// <summary>
    /// ShowTheme is a coroutine, so it is started on MainControl and given three seconds of frames
    /// to finish switching screens.
    /// </summary>
    static void Show(SID sid)
    {
        MainControl.Instance.StartCoroutine(MainMenuController.ShowTheme(sid));
        StandInPlayer.Run(3f);
    }

    [Fact]
    public void EnteringTheCastlePlaysItsDialogueThrough()
    {
        GameFixture.LogIn();

        // The city's dialogue appears as soon as the screen is entered; each click moves to the
        // next line, and the panel is gone after the last one.
        Show(SID.CityController);

        var panel = Object.FindObjectOfType<DialoguePanel>();
        Assert.NotNull(panel);
        Assert.Equal("主公，城裡的資源可以收了", panel.TxContext.text);
        panel.OnClick();
        StandInPlayer.Run(1f);
        Assert.Equal("快去城堡看看吧", panel.TxContext.text);
        panel.OnClick();
        StandInPlayer.Run(1f);
        Assert.Null(Object.FindObjectOfType<DialoguePanel>());
        Assert.Equal(0, StandInPlayer.ErrorCount);
    }

    [Fact]
    public void AHeroStagesStoryPlaysBeforeItsBattleAndSendsTheStoryProgress()
    {
        GameFixture.LogIn();
        // Nothing is ever answered, so the story progress must be recorded without any server
        // reply.
        var server = NoReplyServer.Install();

        GameFixture.ClickJigsawPiece(1);
        Assert.True(GameFixture.RunUntil(() => Object.FindObjectOfType<FootholdBattleInfo>() != null));
        Object.FindObjectOfType<FootholdBattleInfo>().OnClickStage();
        // Waits until at least two friend entries exist, then picks the second one.
        Assert.True(GameFixture.RunUntil(() => Object.FindObjectsOfType<BattleReadyFriendInfo>().Length > 1));
        Object.FindObjectsOfType<BattleReadyFriendInfo>()[1].OnClick();
        StandInPlayer.Run(1f);
        Object.FindObjectOfType<BattleReadyTeamCheck>().OnGoBattle();
        Assert.True(GameFixture.RunUntil(() => Object.FindObjectOfType<DialoguePanel>() != null
            && Object.FindObjectOfType<DialoguePanel>().TxContext.text == "前方就是敵軍的營地了"));

        // Hero 1201's stage on difficulty 1, its start: (1 - 1) * 2 + 1.
        var progress = Assert.Single(server.Sent.OfType<RID393Request>());
        Assert.Equal("[3,1201,1]", progress.SingleValue.ToString());
        // The same 3 is found as a STORY record in UserData, so the progress is kept locally
        // without any reply.
        Assert.True(PBDatas.UserData.IsInRecord(UserData.RecordType.STORY, 3));
        // Once the story ends the battle screen loads, and neither story panel is left open.
        Assert.True(GameFixture.RunUntil(() => StageManager.GetNowSceneSID == SID.BVController));
        Assert.Null(Object.FindObjectOfType<StoryHeroPanelNew>());
        Assert.Null(Object.FindObjectOfType<DialoguePanel>());

        // The stage's story, once shown, doesn't play again.
        var info = Battle.View.BVController.Instance.BData.Info;
        // Starting the same stage's start story again must show no dialogue and send no second
        // progress request.
        CoroutineV2.StartCoroutine(StoryManager.AddJigsawStoryAndShow(StoryProgressType.START, info.JigsawId, info.StoryData, false, string.Empty));
        StandInPlayer.Run(2f);
        Assert.Null(Object.FindObjectOfType<DialoguePanel>());
        Assert.Single(server.Sent.OfType<RID393Request>());
        Assert.Equal(0, StandInPlayer.ErrorCount);
    }

    static GuideEnterName OpenNaming()
    {
        GameFixture.LogIn();
        // After the second tutorial battle, the map's guide: the card pack's button, then its talks.
        PBDatas.UserData.TutorialId = TutorialStep.BATTLE_2;
        Show(SID.MapController);
        GamePlayer.Execute("click \"Canvas/GuideUI(Clone)/GuideTarget(Clone)/Button_CardPack(Clone)\"", TextWriter.Null);
        // Steps through four guide messages, waiting for each one to appear before calling OnNext,
        // after which the naming panel is expected.
        for (int talk = 0; talk < 4; talk++)
        {
            Assert.True(GameFixture.RunUntil(() => Object.FindObjectOfType<GuideMessage>() != null));
            Object.FindObjectOfType<GuideMessage>().OnNext();
            StandInPlayer.Run(1f);
        }
        var naming = Object.FindObjectOfType<GuideEnterName>();
        Assert.NotNull(naming);
        return naming;
    }

    static string Message()
    {
        var message = Object.FindObjectOfType<MessageNormal>();
        return message == null ? null : message.Content.text;
    }

    [Fact]
    public void TheTutorialNamesThePlayerWithARandomName()
    {
        var naming = OpenNaming();

        // The random name fills PlayerName, and confirming it must save that name, move the
        // tutorial to NAME and clear NeedTutorialStep.
        naming.OnRandomName();
        StandInPlayer.Run(1f);
        var name = naming.PlayerName.text;
        Assert.StartsWith("隨機名稱", name);
        naming.OnCheckNickName();
        StandInPlayer.Run(2f);

        Assert.Equal(name, PBDatas.UserData.NickName);
        Assert.Equal(TutorialStep.NAME, PBDatas.UserData.TutorialId);
        Assert.False(PBDatas.UserData.NeedTutorialStep);
        Assert.Null(Object.FindObjectOfType<GuideEnterName>());
        Assert.Equal(0, StandInPlayer.ErrorCount);
    }

    [Theory]
    [InlineData("", "請輸入名稱")]
    [InlineData("大笨蛋", "名稱含有不當文字或符號")]
    [InlineData("王者!", "名稱含有不當文字或符號")]
    public void TheTutorialRefusesABadName(string name, string refusal)
    {
        var naming = OpenNaming();

        naming.PlayerName.text = name;
        naming.OnCheckNickName();
        StandInPlayer.Run(1f);

        // Refusals arrive as a message dialog, unlike the settings panel's alert text, and they
        // leave both the nickname and the naming panel in place.
        Assert.Equal(refusal, Message());
        Assert.Equal("測試玩家", PBDatas.UserData.NickName);
        Assert.NotNull(Object.FindObjectOfType<GuideEnterName>());
    }

    [Fact]
    public void TheGuideBookOpensOnItsMainAndSubPage()
    {
        GameFixture.LogIn();

        // Opening the book on the world page removes the main menu; that page set has 3 pages and
        // 2 sub tabs.
        GuideBook.GuideBookController.Show(GuideBook.MainPageType.WORLD, GuideBook.SubPageType.JigsawType);
        StandInPlayer.Run(1f);

        var book = GameObject.Find("Canvas/GuideBookController").GetComponent<GuideBook.GuideBookController>();
        Assert.Equal(3, book.PageSelector.TotalPage);
        Assert.Equal(2, book.SubTabBtnScrollRect.itemCount);
        Assert.Null(GameObject.Find("Canvas/MainMenuController"));

        // The main tab of fights, then its second sub tab (Cross, 3 pages; Citadel has 2).
        GameObject.Find("Canvas/GuideBookController/Button5/NormalButton").GetComponent<Button>().onClick.Invoke();
        StandInPlayer.Run(1f);
        Assert.Equal(2, book.PageSelector.TotalPage);
        // The page count is checked straight after the click without running any frames, so the
        // sub tab updates it synchronously.
        GameObject.Find("Canvas/GuideBookController/SubTabBtnScrollRect/itemContainer/item [1]").GetComponent<Button>().onClick.Invoke();
        Assert.Equal(3, book.PageSelector.TotalPage);
        book.OnClose();
        StandInPlayer.Run(1f);
        // Closing the book brings the main menu back.
        Assert.NotNull(GameObject.Find("Canvas/MainMenuController"));
        Assert.Equal(0, StandInPlayer.ErrorCount);
    }

    static bool Triggered(DialogueBase condition, params object[] param)
    {
        // An empty params array is turned into null, so conditions are tested with null when no
        // arguments are given.
        return condition.IsTriggered(param.Length == 0 ? null : param);
    }

    [Fact]
    public void EachDialogueConditionHasItsTrueAndFalseCase()
    {
        GameFixture.LogIn();
        var map = (MapUIData)PBDatas.UIDatas.UI(SID.MapController);

        // In the card conditions the first argument separates single (1) from ten (2) draws and
        // the second must match the condition's four or five; with no arguments the condition is
        // false.
        Assert.True(Triggered(new DialogueSingleCardFour(), 1, 4));
        Assert.False(Triggered(new DialogueSingleCardFour(), 2, 4));
        Assert.False(Triggered(new DialogueSingleCardFour()));
        Assert.True(Triggered(new DialogueSingleCardFive(), 1, 5));
        Assert.False(Triggered(new DialogueSingleCardFive(), 1, 4));
        Assert.True(Triggered(new DialogueTenCardFour(), 2, 4));
        Assert.False(Triggered(new DialogueTenCardFour(), 1, 4));
        Assert.True(Triggered(new DialogueTenCardFive(), 2, 5));
        Assert.False(Triggered(new DialogueTenCardFive(), 2, 3));
        Assert.True(Triggered(new DialogueGreeting()));
        Assert.False(Triggered(new DialogueCastleFriend()));
        Assert.True(Triggered(new DialogueDailyTask()));
        Assert.True(Triggered(new DialogueCastleResource()));
        // Setting the map's resource data to zero makes the castle resource condition false.
        map.ResData = Json.Parse("{\"g\":0}");
        Assert.False(Triggered(new DialogueCastleResource()));
        Assert.False(Triggered(new DialogueCastleLoginReward()));
        // Setting login reward data makes the login reward condition true once two seconds of
        // frames have run.
        PBDatas.LoginRewardData.SetData(Json.Parse("{\"id\":201609,\"d\":5,\"time\":1,\"g\":3}"));
        StandInPlayer.Run(2f);
        Assert.True(Triggered(new DialogueCastleLoginReward()));
        Assert.False(Triggered(new DialogueMainMapActivity()));
    }

    [Fact]
    public void OnceDialoguesComeBeforeConditionalOnesAndThoseBeforeNormalOnes()
    {
        GameFixture.LogIn();
        DialogueManager.CheckAndShowDialogue(SID.RobController);
        // Each checker is handed the next one in the chain, so the once checker is asked first,
        // then the conditional one, then the normal one, and the chain ends in null.
        var chain = new OnceChecker(new ConditionChecker(new NormalChecker(null)));
        var row = new CheckListTable.Row { Priorty1 = "305", Priorty2 = "202", Priorty3 = "304" };

        // Every call returns a single dialogue or null; with 305, 202 and 304 the greeting is
        // picked.
        Assert.IsType<DialogueGreeting>(Assert.Single(chain.CheckPriority(row)));
        row.Priorty2 = "201";
        Assert.IsType<DialogueCastleResource>(Assert.Single(chain.CheckPriority(row)));
        PBDatas.LoginRewardData.SetData(Json.Parse("{\"id\":201609,\"d\":5,\"time\":1,\"g\":3}"));
        StandInPlayer.Run(2f);
        Assert.IsType<DialogueCastleLoginReward>(Assert.Single(chain.CheckPriority(row)));
        // Passing 305 in the list moves the pick back to the castle resource dialogue, and once
        // the third priority is emptied as well the chain returns null.
        Assert.IsType<DialogueCastleResource>(Assert.Single(chain.CheckPriority(row, new List<int> { 305 })));
        row.Priorty3 = "";
        Assert.Null(chain.CheckPriority(row, new List<int> { 305 }));
    }
}
