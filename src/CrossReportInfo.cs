/*
 * Keeps the player's list of cross battle reports, parsed from server Json arrays, with later
 * arrivals placed at the front. SetData appends every report in the payload and raises the main
 * fight notice when the new flag turns on. SetNewData merges a later payload: it replaces reports
 * whose ID already exists and inserts the others at the front. It then trims from the end so the
 * list stays within MaxCrossBRLen where the existing reports allow. RpCheckData carries the result
 * of the ID lookup.
 */
using System.Collections.Generic;
using Cyrevio.Common.Settings;
using Common.Data;
using Common.Settings;

public class CrossReportData
{
    /// <summary>
    /// Fields are read by position from a Json array: 0 ID, 1 name, 2 hero, 3 level, 4 ladder, 5
    /// timestamp, 6 result and 7 flag. A missing or wrongly typed entry makes its cast fail.
    /// </summary>
    public CrossReportData(Json data)
    {
            ReportID = (string)data[0];
            UserName = (string)data[1];
            HeroID = (int)data[2];
            Level = (int)data[3];
            Ladder = (int)data[4];
            TimeStamp = (double)data[5];
            BattleResult = (CrossRpStatus)(int)data[6];
            ReportStatus = (bool)data[7];
    }
    public string ReportID { get; set; }
    public string UserName { get; set; }
    public int HeroID { get; set; }
    public int Level { get; set; }
    public int Ladder { get; set; }
    public double TimeStamp { get; set; }
    public CrossRpStatus BattleResult { get; set; }
    /// <summary>
    /// 報告是否已讀
    /// </summary>
    public bool ReportStatus { get; set; }    
}

public class CrossReportInfo
{
    List<CrossReportData> _reportLists;

    public CrossReportInfo()
    {
        NewReport = false;
        _reportLists = new List<CrossReportData>();
    }

    public bool NewReport { get; set; }

    public void ClearReportLists()
    {
        _reportLists.Clear();
    }

    public List<CrossReportData> ReportLists { get { return _reportLists; } }

    public void SetData(Json data)
    {
        var isNew = System.Convert.ToBoolean((int)data["n"]);
        // The fight notice is raised only when the flag changes from off to on, so repeated
        // payloads with the flag set do not raise it again.
        if (!NewReport)
        {
            if (isNew)
            {
                PBDatas.UpdateData.SetMainReportByUpdate(ReportInfoType.Fight, true);
            }
        }

        NewReport = System.Convert.ToBoolean((int)data["n"]);

        var report = data["r"];

        // SetData only appends, so the list must be cleared with ClearReportLists first when a
        // fresh list is wanted.
        foreach (KeyValuePair<string, Json> list in report)
        {
            var li = list.Value;
            _reportLists.Add(new CrossReportData(li));
        }
    }

    /// <summary>
    /// 只取得最新的報告
    /// </summary>
    /// <param name="data"></param>
    public void SetNewData(Json data)
    {
        //先取出是否有新戰報
        NewReport = System.Convert.ToBoolean((int)data["n"]);

        List<Json> temp = new List<Json>();

        var report = data["r"];

        string id = string.Empty;
        foreach (KeyValuePair<string, Json> list in report)
        {
            // Index 0 of each report array is its ID, the same position the constructor reads.
            id = (string)list.Value[0];
            RpCheckData checkData = CheckRpId(id);

            if (checkData.IsRepeat)
            {//若有重複，則重新改寫
                _reportLists[checkData.Index] = new CrossReportData(list.Value);
            }
            else
            {//若無重複，則先放到暫存空間，之後直接新增到List上
                temp.Add(list.Value);
            }
        }

        // Reversing before inserting each item at index 0 keeps payload order at the front. For
        // example, payload A,B becomes B,A here, and the inserts leave A, B and then the older
        // reports.
        temp.Reverse();

        int count = 0;
        int max = (int)PBSettingsV3.Fixed[FixedIndex.MaxCrossBRLen].Value;

        var len = _reportLists.Count + temp.Count;

        // The trim amount is the overflow, but never more than the existing reports. With max 20,
        // 18 kept and 5 new, 3 are removed from the end, leaving 20. If the new reports alone
        // exceed max, the list ends up longer than max.
        if(len > max)
        {
            count = System.Math.Min(len - max, _reportLists.Count);
        }

        for (int i = 0; i < count; i++)
        {
            _reportLists.RemoveAt(_reportLists.Count - 1);
        }


        //再依次從前面塞入本次的新戰報列表
        foreach (var list in temp)
        {
            _reportLists.Insert(0, new CrossReportData(list));
        }

    }

    /// <summary>
    /// Linear search by ID. When no report matches, it returns a fresh object with IsRepeat false
    /// and Index -1.
    /// </summary>
    RpCheckData CheckRpId(string id)
    {
        RpCheckData data = new RpCheckData();
        foreach (var report in _reportLists)
        {
            if (report.ReportID == id)
            {
                data.IsRepeat = true;
                data.Index = _reportLists.IndexOf(report);
                return data;
            }
        }
        return data;
    }
}


class RpCheckData
{
    public RpCheckData()
    {
        this.IsRepeat = false;
        this.Index = -1;
    }

    /// <summary>
    /// 是否為重複的戰報
    /// </summary>
    public bool IsRepeat { get; set; }

    /// <summary>
    /// 重複資料的Index
    /// </summary>
    public int Index { get; set; }

}
