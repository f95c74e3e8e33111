using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Battle.View;
using Engine.Net;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Boots the game once, as the start does: the Login scene on the stand-in engine.
/// </summary>
public class GameFixture
{
    public GameFixture()
    {
        Boot();
    }

    public static void Boot()
    {
        StandInPlayer.Reset();
        // A new process starts with no scene to return to; the game's statics outlive a boot here.
        MainMenuController.LastSceneQueue.Clear();
        RID111Request.DebugStep = CrossStep.NORMAL;
        var persistent = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        GamePlayer.Start(persistent);
    }

    /// <summary>
    /// The offline login from the Login scene (by the given command), declining the battle-restore
    /// offer, up to the map.
    /// </summary>
    public static void LogIn(string login = "send Canvas/LoginController DebugMrJump")
    {
        Boot();
        GamePlayer.Execute(login, TextWriter.Null);
        Assert.True(RunUntil(() => GameObject.Find("MainCanvas/SystemMsgLayer/MessageNormal") != null));
        GamePlayer.Execute("send MainCanvas/SystemMsgLayer/MessageNormal OnCancel", TextWriter.Null);
        Assert.True(RunUntil(() => GameObject.Find("Canvas/SubUI/MapController") != null));
        StandInPlayer.Run(5f);
    }

    const string Jigsaw = "Canvas/SubUI/JigsawController/JigsawContainer/m1011";

    /// <summary>
    /// Opens island 101's jigsaw map from the map, unless it is open (its new piece placed), and
    /// clicks piece p<paramref name="piece"/>, which opens that piece's foothold.
    /// </summary>
    public static void ClickJigsawPiece(int piece)
    {
        if (GameObject.Find(Jigsaw) == null)
        {
            GamePlayer.Execute("send Canvas/SubUI/MapController/EntryBtnLists/m101 OnClick", TextWriter.Null);
            Assert.True(RunUntil(() => GameObject.Find(Jigsaw + "/JigsawPuzzleInEffect(Clone)") != null));
            GamePlayer.Execute("send \"" + Jigsaw + "/JigsawPuzzleInEffect(Clone)\" OnMotionComplete", TextWriter.Null);
        }
        GamePlayer.Execute("click " + Jigsaw + "/Jigsaw/p" + piece, TextWriter.Null);
    }

    /// <summary>
    /// From battle ready: the first friend helper, the team check's battle button, up to the
    /// player's first move in scene BattleV2.
    /// </summary>
    public static BVController FightFromBattleReady()
    {
        Assert.True(RunUntil(() => UnityEngine.Object.FindObjectsOfType<BattleReadyFriendInfo>().Length > 0));
        UnityEngine.Object.FindObjectsOfType<BattleReadyFriendInfo>()[0].OnClick();
        StandInPlayer.Run(1f);
        UnityEngine.Object.FindObjectOfType<BattleReadyTeamCheck>().OnGoBattle();
        Assert.True(RunUntil(() => BVController.Instance != null && BVController.Instance.BData != null
            && BVController.Instance.BData.CurrectState == Battle.Data.BattleStateType.WaitingForPlayer && !BVController.Instance.Mask.activeSelf));
        return BVController.Instance;
    }

    /// <summary>
    /// Runs frames until the condition holds or the game time runs out.
    /// </summary>
    public static bool RunUntil(Func<bool> condition, float seconds = 30f)
    {
        for (float t = 0; t < seconds; t += 0.1f)
        {
            if (condition())
            {
                return true;
            }
            StandInPlayer.Run(0.1f);
        }
        return condition();
    }
}

/// <summary>
/// The offline server put in place of the logged-in one: it notes the requests it is sent and
/// gives no reply to the first request of each RID it is told, as when the network fails.
/// </summary>
public class NoReplyServer : NetDebugControl
{
    public readonly List<INetRequest> Sent = new List<INetRequest>();
    readonly List<int> _unanswered;

    NoReplyServer(int[] unanswered) : base(string.Empty)
    {
        _unanswered = new List<int>(unanswered);
    }

    public static NoReplyServer Install(params int[] unanswered)
    {
        var control = typeof(NetManager).GetField("_control", BindingFlags.NonPublic | BindingFlags.Static);
        var offline = (NetBaseControl)control.GetValue(null);
        var server = new NoReplyServer(unanswered);
        server.LoginSuccess(offline.Ssid, offline.Session);
        control.SetValue(null, server);
        return server;
    }

    public override IEnumerator SendRequests(RequestBuf buffer)
    {
        Sent.AddRange(buffer.Requests);
        return _unanswered.Remove(buffer.Requests[0].GetRequestId()) ? NoReply() : base.SendRequests(buffer);
    }

    static IEnumerator NoReply()
    {
        yield return null;
    }
}

[CollectionDefinition("game")]
public class GameCollection : ICollectionFixture<GameFixture>
{
}
