/*
 * Base IResourceItem for resources shown as a name and count, not as a card. The name comes from
 * settings by ResourceType, and the icon loads by a path built from the type number. The tip text
 * is the name plus "x" plus the count. The icon, small-card and big-card builders only log an
 * error and return null.
 */
using Common.Settings;
using UnityEngine;

public abstract class UncountableResourceItem : IResourceItem
{
    public int ResourceID { get; set; }
    public int Count { get; set; }
    public virtual string ResourceName { get => PBSettingsV3.Basic.GetResourceName(ResourceType); }
    public abstract ResourceItemType ResourceType { get; }
    /// <summary>
    /// The path uses the enum's number. For example, a type value of 5 loads "images/items/item_5".
    /// </summary>
    public virtual Texture ResourceIcon { get => Resources.Load("images/items/item_" + (int)ResourceType) as Texture; }

    public abstract void AddToResource();

    public virtual void ShowTip(GameObject parent)
    {
        var tip = Tip.TipID.ClickResource;
        // For example, a name "Gold" with Count 3 gives "Goldx3". The tip appears 50 units above
        // the parent's position.
        var message = ResourceName + "x" + Count;
        TipManager.ShowTip(tip, message, new Vector3(parent.transform.position.x, parent.transform.position.y + 50, 0));
    }

    public virtual GameObject AddIconObj(GameObject parent, object[] param = null)
    {
        DebugEx.LogError("[" + ResourceType + "]資源沒有對應的Icon!");
        return null;
    }
    public virtual GameObject AddSmallCardObj(GameObject parent, object[] param = null)
    {
        DebugEx.LogError("[" + ResourceType + "]資源沒有對應的小卡!");
        return null;
    }
    /// <summary>
    /// This is not virtual, so subclasses can't override it. BaseResourceObj's long press gets this
    /// logged error and null.
    /// </summary>
    public GameObject AddBigCardObj(GameObject parent, object[] param = null)
    {
        DebugEx.LogError("[" + ResourceType + "]資源沒有對應的大卡!");
        return null;
    }
    /// <summary>
    /// The basic string table is indexed by the resource type's enum value.
    /// </summary>
    public virtual string UsingTypeName { get => PBSettingsV3.Basic.StringBasic[(int)ResourceType].CnName; } //使用類型Title
    public virtual string UsingTypeMsg { get => ResourceName; } //使用類型文字
    public virtual string UsingDescriptionMsg { get => string.Empty; } //使用類型說明
}
