/*
 * Countable resource whose AddToResource sets the user's RobPointDuration to Count instead of
 * adding to it. The base class reads Count from the Json.
 */
using UnityEngine;
using Common.Data;
using Common.Settings;
using Common;

public class RobPointExtraTimeItem : CountableResourceItem
{
    public RobPointExtraTimeItem(Json db)
        : base(db)
    {

    }

    public override ResourceItemType ResourceType { get { return ResourceItemType.ROB_POINT_EXTRA_TIME; } }

    public override void AddToResource()
    {
        PBDatas.UserData.RobPointDuration = Count;
    }
}
