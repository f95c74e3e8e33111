/*
 * Holds rob battle reports. RobReportData reads one report from a positional Json array, and
 * RobReportInfo keeps the list, newest first. SetData appends reports in their given order, while
 * SetNewData puts a batch at the head and first drops entries from the tail to stay within a
 * configured maximum.
 */
using UnityEngine;
using System.Collections.Generic;
using Common.Settings;
using Common.Data;

public class RobReportData
{
    /// <summary>
    /// Fields are read by position 0 to 8, and each is cast to its property type.
    /// </summary>
    public RobReportData(Json data)
    {
        ReportID = (string)data[0];
        UserName = (string)data[1];
        HeroID = (int)data[2];
        Level = (int)data[3];
        DefAbility = (int)data[4];
        KillTimeStamp = (double)data[5];
        KillStatus = (RobKillStatus)((int)data[6]);
        BattleResult = (bool)data[7];
        ReportStatus = (bool)data[8];
    }

    public string ReportID { get; set; }
    public string UserName { get; set; }
    public int HeroID { get; set; }
    public int Level { get; set; }
    public int DefAbility { get; set; }
    public double KillTimeStamp { get; set; }
    public RobKillStatus KillStatus { get; set; }
    public bool BattleResult { get; set; }
    public bool ReportStatus { get; set; }

}

public class RobReportInfo
{
    private List<RobReportData> _reportLists;

    public RobReportInfo()
    {
        _reportLists = new List<RobReportData>();
    }

    public List<RobReportData> ReportLists { get { return _reportLists; } }

    public void SetData(Json data)
    {
        var objList = data;
        foreach (var kv in objList)
        {
            var json = kv.Value;
            // Appends in the order the Json entries are enumerated.
            _reportLists.Add(new RobReportData(json));
        }
    }

    //v3 set new report
    public void SetNewData(Json data)
    {
        var objList = data;
        var reports = objList.ConvertTo<List<Json>>();
        // The batch is reversed because each entry is then inserted at index 0, which keeps the
        // batch's own order at the head: [A,B,C] becomes C, then B, then A in front, giving
        // [A,B,C,...old].
        reports.Reverse();

        int diff = 0;
        int maxLen = (int)PBSettingsV3.Fixed[2043].Value;
        int len = _reportLists.Count + reports.Count;
        if (len > maxLen)
        {            
            // For example, 8 stored, 5 new and a maximum of 10 give 13, so 3 are removed from the
            // tail and the list ends at 10; removal stops when the list is empty, so a batch
            // larger than the maximum still goes in whole.
            diff = len - maxLen;
        }
        for (int i = 0; i < diff && _reportLists.Count > 0; i++)
        {
            _reportLists.RemoveAt(_reportLists.Count-1);
        }

        foreach(var report in reports)
        {            
            _reportLists.Insert(0, new RobReportData(report));
        }
    }
}
