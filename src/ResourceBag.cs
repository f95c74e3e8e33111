using System.Collections.Generic;
using Common.Data;
using Common.Resource;
using HeavyDutyInspector;
using UnityEngine;

/// <summary>
/// 資源背包: a pop-up with an icon for each item stack the player holds (souls, light stones,
/// books, weapons, chips and building materials), as the stores stand when it opens.
/// </summary>
public class ResourceBag : MonoBehaviour
{
    [Comment("道具容器", CommentType.Info)]
    public GameObject ItemContainer;

    public static GameObject addObject()
    {
        GameObject prefab = Resources.Load("Map/Prefab/ResourceBag", typeof(GameObject)) as GameObject;
        GameObject ui = MainControl.NowCanvas.ExAddChild(prefab);
        ui.transform.GetComponent<ResourceBag>().init();
        return ui;
    }

    private void init()
    {
        ItemContainer.ExRemoveAllChildren();
        UserData user = PBDatas.UserData;
        AddItems(ResourceItemType.SOUL, user.GetSoulItemIds());
        AddItems(ResourceItemType.LIGHT_STONE, user.GetLightStoneItemIds());
        AddItems(ResourceItemType.BOOK, user.GetBookItemIds());
        AddItems(ResourceItemType.ARMY_CHIP, user.GetArmyChipItemIds());
        AddItems(ResourceItemType.HERO_CHIP, user.GetHeroChipItemIds());
        AddItems(ResourceItemType.COMMON_CHIP, user.GetCommonChipItemIds());
        AddItems(ResourceItemType.BUILDING_MATERIALS, user.GetBuildingMaterialIds());
    }

    private void AddItems(ResourceItemType type, List<int> ids)
    {
        // An empty store gives null; a stack used up to 0 is not shown.
        if (ids == null)
        {
            return;
        }
        foreach (int id in ids)
        {
            int count = PBDatas.UserData.GetUserResourceNumByType(type, id);
            if (count > 0)
            {
                PBResource.GetResoureItemFromPackage(type, count, id).AddIconObj(ItemContainer);
            }
        }
    }

    public void OnClose()
    {
        GameObject.Destroy(this.gameObject);
    }
}
