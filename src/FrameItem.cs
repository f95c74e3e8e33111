/*
 * Reward read from Json by CountableResourceItem that reports its type as EXP. Applying it adds
 * Count to the user's Frame value.
 */
using UnityEngine;
using Common.Settings;
using Common.Data;
using Common;

/// <summary>
/// 経驗值物件
/// </summary>
public class FrameItem : CountableResourceItem
{
    public FrameItem(Json db) : base(db)
    {
    }

    public override ResourceItemType ResourceType
    {
        get { return ResourceItemType.EXP; }
    }

    public override void AddToResource()
    {
        UserData data = Common.Data.PBDatas.UserData;
        // Adds to the existing Frame total, so each application accumulates.
        data.Frame += Count;
    }

    public override string UsingDescriptionMsg
    {
        get
        {
            return Common.Settings.PBSettingsV3.Basic.StringBasic[1004].CnName;
        }
    }

    public override string UsingTypeMsg
    {
        get
        {
            return Common.Settings.PBSettingsV3.Basic.StringBasic[3005].CnName;
        }
    }
}
