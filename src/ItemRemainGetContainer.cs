/*
 * Variant of ItemGetContainer that differs only in the prefab it loads; initialisation and SetGet
 * are inherited.
 */
using HeavyDutyInspector;
using UnityEngine;
using Common.Settings;

/*
 * 剩餘的資源道具
 */
public class ItemRemainGetContainer : ItemGetContainer
{
    public ItemRemainGetContainer()
    {

    }

    /// <summary>
    /// Declared with new, so the prefab used depends on which class name the caller uses. The
    /// loaded prefab must carry an ItemRemainGetContainer component.
    /// </summary>
    public new static GameObject addObject(GameObject parent, IResourceItem item, object[] param = null)
    {
        GameObject instance = Resources.Load("prefabs/ResourceItem/Icon/ItemRemainGetContainer", typeof(GameObject)) as GameObject;
        var obj = parent.ExAddChild(instance);
        obj.transform.GetComponent<ItemRemainGetContainer>().init(item,param);
        return obj;
    }
}
