/*
 * Countable resource whose AddToResource adds Count to the user's RobPoint total. The base class
 * reads Count from the Json.
 */
using UnityEngine;
using Common.Data;
using Common.Settings;
using Common;

public class RobPointItem : CountableResourceItem
{
    public RobPointItem(Json db) : base(db)
    {
    }

    public override ResourceItemType ResourceType { get { return ResourceItemType.ROB_POINT; } }

    public override void AddToResource()
    {
        UserData userData = PBDatas.UserData;
        userData.RobPoint += Count;
    }
}
