/*
 * Countable stamina resource. Applying it adds Count to the user's stamina, and its usage texts
 * come from fixed basic string table entries.
 */
using UnityEngine;
using Common.Data;
using Common.Settings;
using Common;

public class StaminaItem : CountableResourceItem
{
    public StaminaItem(Json db) : base(db){
    }

    public override ResourceItemType ResourceType { get { return ResourceItemType.STAMINA; } }

    public override void AddToResource()
    {
        UserData userData = PBDatas.UserData;
        userData.Stamina += Count;
    }

    #region -- 資源使用 Msg --
    /// <summary>
    /// These override the base class texts with basic string entries 1003 and 3003.
    /// </summary>
    public override string UsingDescriptionMsg { get { return PBSettingsV3.Basic.StringBasic[1003].CnName; } }
    public override string UsingTypeMsg { get { return PBSettingsV3.Basic.StringBasic[3003].CnName; } }
    #endregion
}
