/*
 * Smoke tests that boot the game fresh through GameFixture.Boot and check three things: the Login
 * scene, an offline net reply, and a settings load that works again after a failed download. The
 * class joins the "game" collection, so its tests share that fixture. With test parallelization
 * turned off for the assembly, they run one at a time against the game's static state.
 */
using System.Collections;
using System.IO;
using Engine.Loader;
using Engine.Net;
using Engine.Settings;
using Engine.Stage;
using Engine.TableV3;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("game")]
public class BootTests
{
    [Fact]
    public void LoginSceneWakesWithTheEngineUp()
    {
        GameFixture.Boot();

        var login = GameObject.Find("Canvas/LoginController").GetComponent<LoginController>();
        Assert.Equal("v" + Config.Version, login.TxVersion.text);
        Assert.NotNull(MainControl.Instance);
        Assert.Same(login, StageManager.GetStage(SID.LoginController));
        Assert.False(TableManager.UseBundle);
        Assert.Equal(0, StandInPlayer.ErrorCount);
    }

    [Fact]
    public void OfflineNetAnswersWithTheDebugReply()
    {
        GameFixture.Boot();

        var request = new RID402Request(TutorialStep.START);
        IEnumerator send = NetManager.Send(request);
        MainControl.Instance.StartCoroutine(send);
        // RunUntil checks the condition, then runs 0.1 s of game time, so two seconds gives the
        // coroutine about twenty steps to fill Result.
        Assert.True(GameFixture.RunUntil(() => request.Result != null, 2f));
        Assert.Equal(0, request.Status);
    }

    [Fact]
    public void GameSettingsLoadOnTheTryAfterAFailedDownload()
    {
        GameFixture.Boot();
        // The working download path is kept so the second load can point back at it.
        string patch = LoaderManager.DownLoadPath;
        SettingsManager.ResetSetting();
        // A file URL under the temp folder, in a folder nothing here creates, so the first
        // settings download fails.
        LoaderManager.Initialize("file://" + Path.Combine(Path.GetTempPath(), "no-patch-files") + "/");
        SettingsManager.LoadGameSettings();
        StandInPlayer.Run(1f);
        Assert.False(SettingsManager.IsLoaded);

        LoaderManager.Initialize(patch);
        SettingsManager.LoadGameSettings();
        Assert.True(GameFixture.RunUntil(() => SettingsManager.IsLoaded, 2f));
    }
}
