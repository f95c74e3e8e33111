/*
 * Holds the ability ranking and the total-points ranking, each with a list, the player's own entry
 * and the player's rank; both request flags start true and ResetData sets them back to true.
 */
using System.Collections.Generic;

public class AllianceRankData
{
    // 是否為請求技能資料
    public bool AbilityFlag { get; set; }

    // 是否為請求總得點資料
    public bool PointFlag { get; set; }

    // 技能資料
    public List<AllianceRowInfoData> AbilityLists { get; set; }

    // 總得點資料
    public List<AllianceRowInfoData> PointLists { get; set; }

    // 技能名次
    public AllianceRowInfoData AbilitySelf { get; set; }

    // 得點名次
    public AllianceRowInfoData PointSelf { get; set; }

    // 自己技能戰力排名
    public int AbilityRank { get; set; }

    // 自己總得點排名
    public int PointRank { get; set; }

    public AllianceRankData()
    {
        AbilityFlag = true;
        PointFlag = true;

        AbilityLists = new List<AllianceRowInfoData>();
        PointLists = new List<AllianceRowInfoData>();

    }

    public void ResetData()
    {
        AbilityFlag = true;
        PointFlag = true;
        // The lists are cleared in place rather than replaced, and the own entries and ranks keep
        // their previous values.
        AbilityLists.Clear();
        PointLists.Clear();
    }
}
