/*
 * Extra internal-training time reward read from Json by CountableResourceItem.
 */
using UnityEngine;
using Common;

/// <summary>
/// 延長内育時間物件
/// </summary>
public class InternalExtraTimeItem : CountableResourceItem
{
    public InternalExtraTimeItem(Json db) : base(db)
    {
    }

    public override ResourceItemType ResourceType
    {
        get { return ResourceItemType.INTERNAL_EXTRA_TIME; }
    }

    public override void AddToResource()
    {
        // Assigns Count to InternalDuration, replacing the previous value instead of adding to it.
        Common.Data.PBDatas.UserData.InternalDuration = Count;
    }
}
