/*
 * Countable resource whose AddToResource overwrites the user's StaminaDuration with Count instead
 * of adding to it. The base class parses the Json.
 */
using UnityEngine;
using Common.Data;
using Common.Settings;
using Common;

public class StaminaExtraTimeItem : CountableResourceItem
{
    public StaminaExtraTimeItem(Json db)
        : base(db)
    {
    }

    public override ResourceItemType ResourceType { get { return ResourceItemType.STAMINA_EXTRA_TIME; } }

    public override void AddToResource()
    {
        PBDatas.UserData.StaminaDuration = Count;
    }
}
