/*
 * Parses one alliance row from a positional Json array and answers whether the alliance is full
 * and whether the player meets its requirement.
 */
using System;
using Assets.Alliance.Scripts;
using static Common.Data.PBDatas;

[Serializable]
public class AllianceRowInfoData
{
    // Id
    public int Id { get; set; }

    // 名稱
    public string Name { get; set; }

    // 戰旗ID
    public int Badge { get; set; }

    // 人數
    public int MemberNum { get; set; }

    // 條件
    public int FnNum { get; set; }

    // Constructor
    public AllianceRowInfoData(Json data)
    {
        Id = (int)data[0];
        Name = (string)data[1];
        Badge = (int)data[2];
        MemberNum = (int)data[3];
        FnNum = (int)data[4];
    }

    public bool IsFullMember
    {
        // Counts as full once MemberNum reaches AllianceConfig.LimitNumStr; an equal count is
        // full.
        get { return MemberNum >= AllianceConfig.LimitNumStr; }
    }

    public bool IsMeetAbility
    {
        // Met when the player's current total ability is at least FnNum; for example 4800 against
        // an FnNum of 5000 gives false.
        get { return PlayerData.GetCurrentTotalAbility() >= FnNum; }
    }
}
