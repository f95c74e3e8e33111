/*
 * Recruit foothold that shows a scroll icon while a recruit is available, or a "not enough" panel
 * with a countdown until the next one. State lives in the jigsaw's FHData Json under "b" (count),
 * "t" (seconds) and "s" (due timestamp). init subscribes to FH_RECRUIT_UPDATE, picks the sprite
 * and calls setInfo. refreshUI rewrites the three keys and redraws. A one-second countdown updates
 * the text, and countOver swaps back to the icon. OnDisable always stops coroutines and the timer,
 * but unsubscribes only while connected.
 */
using UnityEngine;
using HeavyDutyInspector;
using UnityEngine.UI;
using Engine.Net;
using Common.Settings;

public class Foothold2 : FootholdBase
{

    #region Inspector

    [HeavyDutyInspector.Comment("捲軸實體", HeavyDutyInspector.CommentType.Info)]
    public UnityEngine.UI.Image iconImage;

    [HeavyDutyInspector.Comment("捲軸樣式", HeavyDutyInspector.CommentType.Info)]
    public UnityEngine.UI.Image[] Sources;

    [HeavyDutyInspector.Comment("數量不夠元件", HeavyDutyInspector.CommentType.Info)]
    public UnityEngine.GameObject NotEnough;

    [HeavyDutyInspector.Comment("時間倒數", HeavyDutyInspector.CommentType.Info)]
    public UnityEngine.UI.Text TextTime;

    #endregion

    private ITimer _countTimer;

    public override void init(Common.MaterialItem.JigSawItemBase jigsawInfo, int index, bool play = false, System.Action callback = null)
    {
        base.init(jigsawInfo, index, play, callback);
        JigsawController.JgUIData.JigsawEvent.AddCallback(JigsawDataType.FH_RECRUIT_UPDATE, refreshUI);

        ResourceItemType type = PBSettingsV3.FootholdOperation.Recruit[_footholdId].RecrutiResType;
        // Weapon recruits use Sources[0]; any other resource type uses Sources[1].
        int imgindex = (type == ResourceItemType.WEAPON) ? 0 : 1;

        iconImage.ExSetSprite(Sources[imgindex].sprite);

        setInfo();
    }

    void refreshUI(params object[] obj)
    {
        if ((int)obj[0] != _jigsawInfo.Id)
        {
            return;
        }
        // obj[0] is the jigsaw id, obj[1] the new count and obj[2] the seconds until the next
        // recruit.
        FhData["b"] = (int)obj[1];
        FhData["t"] = (int)obj[2];
        // "s" becomes a timestamp "t" seconds from now, which setInfo later measures with
        // CeilDiff.
        FhData["s"] = TimerEx.Add(FhData["t"]);
        setInfo();
    }

    /// <summary>
    /// Creates an empty Json when the jigsaw has none, so the key reads and writes below have a
    /// target.
    /// </summary>
    Json FhData
    {
        get
        {
            if (_jigsawInfo.FHData.Data == null)
            {
                _jigsawInfo.FHData.Data = new Json();
            }

            return _jigsawInfo.FHData.Data;
        }
    }

    void setInfo()
    {
        if (FhData == null)
            return;

        // Once the due time has passed, the count is restored to 1 and "t" is set to -1.
        if (TimerEx.CeilDiff(FhData["s"]) < 0)
        {
            FhData["b"] = 1;
            FhData["t"] = -1;
        }

        int num = FhData["b"];
        int remainSecs = TimerEx.CeilDiff(FhData["s"]);

        iconImage.gameObject.SetActive(false);
        NotEnough.SetActive(false);

        if (num > 0)
        {
            iconImage.gameObject.SetActive(true);
        }
        else
        {
            NotEnough.SetActive(true);

            // One countdown is reused: if it already runs, only its total is reset. With zero
            // seconds left the text shows the zero time and no timer starts.
            if (_countTimer == null)
            {
                if (remainSecs == 0)
                {
                    TextTime.text = remainSecs.ExFormatTimeHHMMSS();
                    return;
                }
                _countTimer = TimerEx.Countdown(remainSecs).On1Second(updateCount).OnCompleted(countOver).Start();
            }
            else
            {
                _countTimer.totalSeconds = remainSecs;
            }
        }
    }

    /// <summary>
    /// Unhooks both handlers before removing the timer, and nulls it so the next setInfo creates a
    /// fresh one.
    /// </summary>
    void clearTimer()
    {
        if (_countTimer != null)
        {
            _countTimer.RemoveEvent(updateCount);
            _countTimer.RemoveEvent(countOver);
            _countTimer.Remove();
            _countTimer = null;
        }
    }

    void updateCount(float obj)
    {
        // The timer passes seconds as a float; they are converted to int before HH:MM:SS
        // formatting.
        int timeSecs = System.Convert.ToInt32(obj);
        TextTime.text = timeSecs.ExFormatTimeHHMMSS();
    }

    void countOver(float obj)
    {
        clearTimer();
        NotEnough.gameObject.SetActive(false);
        iconImage.gameObject.SetActive(true);
    }

    void OnDisable()
    {
        CoroutineV2.StopCoroutinesBy(this);
        clearTimer();
        if (!NetManager.IsConnectToServer())
        {
            return;
        }

        JigsawController.JgUIData.JigsawEvent.RemoveCallback(JigsawDataType.FH_RECRUIT_UPDATE, refreshUI);
    }
} //end class
