/*
 * Fills one row of the battle report list from a CrossReportData: opponent level, name, ladder,
 * hero card, result icon, marker and the fight's local date and time. Reports still in progress
 * show a mask and keep the info button disabled, while others enable it. Clicking fetches the
 * recorded team data from the server before opening the team popup under the stored parent.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Common.Players;
using Common.Settings;
using Cyrevio.Common.Settings;
using System;
using System.Collections;


public class CrossReportInfoRow : MonoBehaviour
{
    [HeavyDutyInspector.Comment("等級", HeavyDutyInspector.CommentType.Info)]
    public Text LevelTxt;
    [HeavyDutyInspector.Comment("名字", HeavyDutyInspector.CommentType.Info)]
    public Text NameTxt;
    [HeavyDutyInspector.Comment("英雄圖片", HeavyDutyInspector.CommentType.Info)]
    public RawImage RewardImg;
    [HeavyDutyInspector.Comment("階級顯示", HeavyDutyInspector.CommentType.Info)]
    public Text LadderTxt;
    [HeavyDutyInspector.Comment("勝負ICON", HeavyDutyInspector.CommentType.Info)]
    public GameObject[] ResultObj;
    [HeavyDutyInspector.Comment("新戰報", HeavyDutyInspector.CommentType.Info)]
    public GameObject NewObj;
    [HeavyDutyInspector.Comment("時間(月日)", HeavyDutyInspector.CommentType.Info)]
    public Text DateTxt;
    [HeavyDutyInspector.Comment("時間(時分)", HeavyDutyInspector.CommentType.Info)]
    public Text TimeTxt;
    [HeavyDutyInspector.Comment("戰鬥中MASK", HeavyDutyInspector.CommentType.Info)]
    public GameObject IngMask;
    [HeavyDutyInspector.Comment("資訊按鈕", HeavyDutyInspector.CommentType.Info)]
    public ButtonEx2 InfoBtn;

    private string _id;
    private GameObject _parent;
    private string _name;
    private CrossReportData _data;

    public void SetReward(CrossReportData data, GameObject parent)
    {
        _data = data;
        _id = data.ReportID;
        _parent = parent;
        _name = data.UserName;
        LevelTxt.text = PBSettingsV3.Cross.String[(int)CrossStringIndex.Level].Msg.ExCombineString(data.Level.ToString());
        NameTxt.text = !data.UserName.ExIsNullOrEmpty() ? data.UserName.ToString() : string.Empty;
        LadderTxt.text = PBSettingsV3.Cross[data.Ladder].AreaLadderName;
        var heroBase = new PlayerBase(data.HeroID);
        heroBase.AddCardImage(PlayerImageSize.Small, RewardImg);

        // Every icon, the mask and the button are reset first, so a row filled again shows only
        // this report's state.
        ResultObj.ForEach(x => x.SetActive(false));
        IngMask.SetActive(false);
        InfoBtn.interactable = false;

        if (data.BattleResult != CrossRpStatus.ING)
        {
            InfoBtn.interactable = true;
            // The result's enum value indexes ResultObj directly, so the icon array must follow
            // the order of CrossRpStatus.
            ResultObj[(int)data.BattleResult].SetActive(true);
        }
        else
        {
            IngMask.SetActive(true);
        }

        // The marker shows when ReportStatus is true, the same flag CrossReportUI collects as new
        // report IDs.
        NewObj.SetActive(data.ReportStatus);

        var d = data.TimeStamp;

        var unixTime = System.TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now).TotalHours;

        var startTime = new DateTime(1970, 1, 1, 0, 0, 0);

        // Seconds since 1970 plus the local UTC offset give local time. For example, 86400 with an
        // offset of +8 gives Jan 2 08:00.
        DateTime sourceTime = startTime.AddHours(unixTime).AddSeconds(d);

        // The month abbreviation is fixed to en-US, while the hour and minute use a fixed pattern
        // with the current culture.
        DateTxt.text = sourceTime.ToString("MMM d",System.Globalization.CultureInfo.CreateSpecificCulture("en-US"));
        TimeTxt.text = sourceTime.ToString("HH:mm");
    }

    public void OnClickInfo()
    {
        // Repeats the in-progress check, so no request is sent for a fight still marked ING.
        if (_data.BattleResult == CrossRpStatus.ING)
        {
            return;
        }

        CoroutineV2.Single(GetInfo()).Start(this);
    }

    IEnumerator GetInfo()
    {
        // The popup opens only after the team data request has finished.
        yield return CoroutineV2.Single(CrossController.GetRecordTeamInfo(_id)).Start(this);
        CrossRpTeamInfoUI.addObject(_parent, _name);
    }

    void OnDisable()
    {
        this.StopCoroutinesBy(true);
    }
}
