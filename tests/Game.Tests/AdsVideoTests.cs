/*
 * Plays the ad-reward and promo-video flows end to end. WatchAd logs in, sets how the next ad
 * ends, opens the city, waits out the ads button's cooldown and confirms the prompt. The two ad
 * tests differ only in that result and in what they expect: a reward panel and 50 more army
 * points, or only a message. The promo test instead starts the game afresh on a copied data folder
 * whose login messages turn the video on. It then checks the prompt, the playback and the skip
 * panel.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Common.Data;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

[Collection("game")]
public class AdsVideoTests
{
    /// <summary>
    /// Returns null when no MessageNormal is shown, so tests can assert both that a message
    /// appeared and that none did.
    /// </summary>
    static string Message()
    {
        var message = UnityEngine.Object.FindObjectOfType<MessageNormal>();
        return message == null ? null : message.Content.text;
    }

    // The city's ads button with the day's count that the login fetched (RID480), once its
    // cooldown is over, after the player confirms an ad that the ad network ends with the given result.
    static PBAds WatchAd(ShowResult result, out int armyPoints)
    {
        GameFixture.LogIn();
        // The points are read before the ad, so callers compare against this count rather than a
        // fixed number.
        armyPoints = PBDatas.UserData.GetOfficePointNum(OfficePointItemType.ARMY);
        Advertisement.StandInNextAd(result);
        MainControl.Instance.StartCoroutine(MainMenuController.ShowTheme(SID.CityController));
        // Twenty seconds of frames let the city load and the button's cooldown pass before its
        // visibility is asserted.
        StandInPlayer.Run(20f);
        var ads = GameObject.Find("Canvas/SubUI/CityController").GetComponent<CityController>().AdsBtn;
        Assert.True(ads.gameObject.activeSelf);

        ads.ShowRewardCheck();
        StandInPlayer.Run(0.5f);
        UnityEngine.Object.FindObjectOfType<MessageNormal>().OnEnter();
        StandInPlayer.Run(3f);
        return ads;
    }

    [Fact]
    public void AFinishedAdSendsItsRewardAndShowsIt()
    {
        var ads = WatchAd(ShowResult.Finished, out int armyPoints);

        var panel = UnityEngine.Object.FindObjectOfType<ADsRewardPanel>();
        Assert.NotNull(panel);
        Assert.Equal("軍事點", panel.RewardTxt.text);
        Assert.Equal(1, panel.RewardContainer.transform.childCount);
        Assert.Equal(armyPoints + 50, PBDatas.UserData.GetOfficePointNum(OfficePointItemType.ARMY));
        Assert.Null(Message());
        Assert.False(ads.gameObject.activeSelf);
        Assert.Equal(0, StandInPlayer.ErrorCount);
    }

    [Fact]
    public void ASkippedAdOnlyShowsAMessage()
    {
        WatchAd(ShowResult.Skipped, out int armyPoints);

        Assert.Equal("廣告尚未準備好", Message());
        Assert.Null(UnityEngine.Object.FindObjectOfType<ADsRewardPanel>());
        Assert.Equal(armyPoints, PBDatas.UserData.GetOfficePointNum(OfficePointItemType.ARMY));
        Assert.Equal(0, StandInPlayer.ErrorCount);
    }

    // A copy of the game's folder whose patch files turn the promo video on (login_messages.txt's
    // flag, index 12) with a stream address (index 11); everything else is the game's own.
    static string DataWithPromoVideo()
    {
        var source = GamePlayer.FindSourcePath();
        // A fresh Guid in the name keeps each run's folder apart, so leftover folders from earlier
        // runs never collide.
        var data = Path.Combine(Path.GetTempPath(), "game-tests-data-" + Guid.NewGuid().ToString("N"));
        var web = Path.Combine(data, "_Web_");
        Directory.CreateDirectory(web);
        // Every top-level folder except _Web_ is linked rather than copied, so the copy reads the
        // game's own files.
        foreach (var dir in Directory.GetDirectories(source))
        {
            if (Path.GetFileName(dir) != "_Web_")
            {
                Directory.CreateSymbolicLink(Path.Combine(data, Path.GetFileName(dir)), dir);
            }
        }
        // _Web_ itself is a real folder holding one link per entry, so that a single entry,
        // login_messages.txt, can be swapped out.
        foreach (var entry in Directory.GetFileSystemEntries(Path.Combine(source, "_Web_")))
        {
            File.CreateSymbolicLink(Path.Combine(web, Path.GetFileName(entry)), entry);
        }
        var messages = Path.Combine(web, "login_messages.txt");
        var text = File.ReadAllText(Path.Combine(source, "_Web_", "login_messages.txt"));
        // The link is deleted first, because writing through it would overwrite the game's own
        // file.
        File.Delete(messages);
        // The pattern matches only an empty string followed by 0 as the last two items of the
        // file's closing array. If the file ends any other way, the text is written back unchanged
        // and the prompt test fails at its first wait.
        File.WriteAllText(messages, Regex.Replace(text, "\"\",\\s*0\\s*\\]\\s*$", "\"http://127.0.0.1/promo.mp4\", 1]"));
        return data;
    }

    [Fact]
    public void ThePromoVideoPromptPlaysTheVideoToItsEnd()
    {
        StandInPlayer.Reset();
        // Reset clears the shared player before Setup points it at the patched data and a new
        // empty save folder, so no earlier login carries over.
        StandInPlayer.Setup(DataWithPromoVideo(), Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N")), GamePlayer.Scenes);
        UnityEngine.SceneManagement.SceneManager.LoadScene(GamePlayer.FirstScene);
        Assert.True(GameFixture.RunUntil(() => Message() != null));
        // The first message after boot must be the promo prompt, and the skip panel stays hidden
        // until the video starts.
        Assert.Equal("要觀看宣傳影片嗎？", Message());
        var player = MainControl.Instance.videoPlayer;
        Assert.False(player.skipPanel.activeSelf);

        UnityEngine.Object.FindObjectOfType<MessageNormal>().OnEnter();
        StandInPlayer.Run(0.2f);
        var video = UnityEngine.Object.FindObjectOfType<MediaPlayerCtrl>();
        // Confirming the prompt creates a video player loaded with the address written into the
        // patched file.
        Assert.Equal("http://127.0.0.1/promo.mp4", video.m_strFileName);
        Assert.True(player.skipPanel.activeSelf);

        // After three more seconds the player object is gone and the skip panel is hidden again,
        // so playback ended on its own.
        StandInPlayer.Run(3f);
        Assert.Null(UnityEngine.Object.FindObjectOfType<MediaPlayerCtrl>());
        Assert.False(player.skipPanel.activeSelf);
        Assert.Equal(0, StandInPlayer.ErrorCount);
    }
}
