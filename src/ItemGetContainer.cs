/*
 * UI container that shows one resource item's icon together with a "received" marker. The static
 * addObject loads the container prefab, attaches it under a parent and calls init, which clears
 * any old icon and asks the item to build a new one. SetGet toggles the marker afterwards.
 */
using HeavyDutyInspector;
using UnityEngine;
using Common.Settings;

public class ItemGetContainer : MonoBehaviour
{
    [Comment("資源位置",CommentType.Info)] 
    public GameObject RewardPos;
    [Comment("資源已領取",CommentType.Info)] 
    public GameObject RewardGet;

    public ItemGetContainer()
    {

    }

    public static GameObject addObject(GameObject parent, IResourceItem item, object[] param = null)
    {
        // Loads the prefab on every call and adds it under the parent as a child; the prefab must
        // carry an ItemGetContainer component.
        GameObject instance = Resources.Load("prefabs/ResourceItem/Icon/ItemGetContainer", typeof(GameObject)) as GameObject;
        var obj = parent.ExAddChild(instance);
        obj.transform.GetComponent<ItemGetContainer>().init(item,param);
        return obj;
    }

    protected void  init(IResourceItem item, object[] param)
    {
        // Starts with the marker hidden and RewardPos emptied, so a reused container never shows a
        // stale icon.
        RewardGet.SetActive(false);
        RewardPos.ExRemoveAllChildren();

        // Item types whose AddIconObj throws NotSupportedException, such as the set items, make
        // init throw here.
        item.AddIconObj(RewardPos, param);
    }

    public void SetGet(bool status)
    {
        RewardGet.SetActive(status);
    }
}
