/*
 * Countable resource whose AddToResource overwrites the user's CrossKeyDuration with Count instead
 * of adding to it. The base class parses the Json.
 */
using UnityEngine;
using Common.Data;
using Common.Settings;
using Common;

public class SealExtraTimeItem : CountableResourceItem
{
    public SealExtraTimeItem(Json db)
        : base(db)
    {

    }

    public override ResourceItemType ResourceType { get { return ResourceItemType.SEAL_EXTRA_TIME; } }

    public override void AddToResource()
    {
        PBDatas.UserData.CrossKeyDuration = Count;
    }
}
