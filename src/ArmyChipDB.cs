/*
 * Wraps one army chip entry from the settings table as a resource item, built either from a chip
 * id or from a Json pair of id and count. Identity, name and display fields are read through
 * SettingsData. OwnAmount and AddToResource go to the player's user data by Id. The Add*Obj
 * methods load pooled prefabs and pass this object to them, and Disparity compares the held Count
 * with what the player owns.
 */
using Common.Settings.TablesV3;
using UnityEngine;

/// <summary>
/// 部隊碎片資料庫
/// </summary>
public class ArmyChipDB : IResourceID, IResourceItem
{
    public ArmyChipDB(int armyChipID)
    {
        // A missing row is only logged, not thrown; the object is still built, but Id and every
        // member that builds on it read SettingsData, so they need the lookup to have found a row.
        SettingsData = Common.Settings.PBSettingsV3.ArmyChip[armyChipID];

        if (SettingsData == null)
        {
            DebugEx.LogError("Store Error : 出現未知的部隊碎片資源編號 <", armyChipID, ">");
        }
    }

    /// <summary>
    /// Element 1 of the Json is read as a pair: [0] is the chip id passed to the int constructor
    /// and [1] is the count, so a pair [5, 3] gives chip 5 with Count 3.
    /// </summary>
    public ArmyChipDB(Json db)
        : this(db[1][0].IntValue)
    {
        Count = db[1][1].IntValue;
    }

    public virtual int ItemID
    {
        get
        {
            return Id;
        }
    }

    public int OwnAmount
    {
        get
        {
            return Common.Data.PBDatas.UserData.GetArmyChipItemNum(Id);
        }
    }

    /// <summary>
    /// Shortfall of owned chips against Count, never negative: Count 10 with 4 owned gives 6, and
    /// Count 10 with 12 owned gives 0; OwnAmount is queried from user data on each read.
    /// </summary>
    public int Disparity
    {
        get
        {
            if (OwnAmount >= Count)
            {
                return 0;
            }

            return Count - OwnAmount;
        }
    }

    public ArmyChipTable.Row SettingsData
    {
        get;
        protected set;
    }

    public ResourceItemType ResourceType
    {
        get
        {
            return ResourceItemType.ARMY_CHIP;
        }
    }

    public string ResourceName
    {
        get
        {
            return Name;
        }
    }

    public void AddToResource()
    {
        Common.Data.PBDatas.UserData.AddArmyChipItem(Id, Count);
    }

    public void ShowTip(GameObject parent)
    {
        // The tip is placed 50 units above the parent's position, with z forced to 0.
        TipManager.ShowTip(global::Tip.TipID.ItemTip, ResourceName, new Vector3(parent.transform.position.x, parent.transform.position.y + 50, 0f));
    }

    public GameObject AddIconObj(GameObject parent, object[] param = null)
    {
        BaseResourceObj obj = ResourcePool.Instance.Load(parent, "prefabs/ResourceItem/Icon/ArmyChipItemIcon", this, param);
        return obj.gameObject;
    }

    public GameObject AddSmallCardObj(GameObject parent, object[] param = null)
    {
        BaseResourceObj obj = ResourcePool.Instance.Load(parent, "prefabs/ResourceItem/SmallCard/ArmyChipSmallCard", this, param);
        return obj.gameObject;
    }

    public GameObject AddBigCardObj(GameObject parent, object[] param = null)
    {
        BaseResourceObj obj = ResourcePool.Instance.Load(parent, "prefabs/ResourceItem/BigCard/ItemBigCard", this, param);
        return obj.gameObject;
    }

    /// <summary>
    /// 道具數量
    /// </summary>
    public int Count { get; set; }

    /// <summary>
    /// 碎片ID
    /// </summary>
    public int Id
    {
        get
        {
            return SettingsData.Id;
        }
    }

    public string Name
    {
        get
        {
            return SettingsData.Msg;
        }
    }

    public string UsingTypeName
    {
        get
        {
            // The numeric ResourceType value is used as the row key into the shared string table.
            return Common.Settings.PBSettingsV3.Basic.StringBasic[(int)ResourceType].CnName;
        }
    }

    public string UsingTypeMsg
    {
        get
        {
            return Common.Settings.PBSettingsV3.Basic.StringBasic[3017].CnName;
        }
    }

    public string UsingDescriptionMsg
    {
        get
        {
            return Common.Settings.PBSettingsV3.Basic.StringBasic[1011].CnName;
        }
    }

    public int Racial
    {
        get
        {
            return (int)SettingsData.Racial;
        }
    }

    public int Step
    {
        get
        {
            return (int)SettingsData.Step;
        }
    }

    public int Star
    {
        get
        {
            return (int)SettingsData.Star;
        }
    }

    public int Img
    {
        get
        {
            return (int)SettingsData.Img;
        }
    }
}
