/*
 * Keeps the player's alliance state: SetAllianceInfo stores the alliance details, SetData updates
 * title, channel and shrine timestamp from a Json reply, and ClearData resets them on leaving.
 * AllianceId reads 0 when no details are stored and also after ClearData.
 */
using Assets.Alliance.Scripts.Enums;
using static Common.Data.PBDatas;
using System;

[Serializable]
public class AllianceUserData
{

    // 聯盟資料
    public AllianceInfoData AllianceData { get; set; }

    // 聯盟職位
    public PositionType Position { get; set; }

    // 當前聯盟頻道
    public string Channel { get; set; }

    // 神壇開啟時間戳
    public double ShrineTimeStamp { get; set; }

    // 聯盟ID
    public int AllianceId
    {
        get { return AllianceData != null ? AllianceData.Info.Id : 0; }
    }

    public void SetData(Json data)
    {
        // 若返回的聯盟ID為 0, 則不變更職位
        var id = (int)data["id"];
        // An id of 0 leaves Position, Channel and ShrineTimeStamp as they were.
        if (id == 0)
        {
            return;
        }
        
        // 賦值
        Position = (PositionType)(int)data["title"];
        Channel = string.Empty;

        // 保存神壇倒數時間
        if (data.ContainsKey("scd"))
        {
            ShrineTimeStamp = (double)data["scd"];
        }
    }

    // 取得神壇開啟時間(神壇開啟時間+2)
    public int ShrineOpenTime
    {
        // Adds 2 to the rounded-up difference from TimerEx.CeilDiff, so a difference of 10 yields
        // 12.
        get { return TimerEx.CeilDiff(ShrineTimeStamp) + 2; }
    }

    public void SetAllianceInfo(Json data)
    {
        AllianceData = new AllianceInfoData(data);
    }

    // 踢出聯盟/退出聯盟消除聯盟資料
    public void ClearData()
    {
        // AllianceData must already be set, because its Info is written directly; ShrineTimeStamp
        // is not reset here.
        AllianceData.Info.Id = 0;
        AllianceData.Info.Name = string.Empty;
        AllianceData.Info.Badge = 1;
        Position = PositionType.NONE;

        AllianceData.RecruitBoard = string.Empty;
        Channel = string.Empty;
    }
}
