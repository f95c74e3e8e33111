/*
 * Resource foothold showing its level and whether the next upgrade is affordable. The level is
 * slot 0 of the foothold data, and the max level comes from the resource row that the foothold's
 * Id1 points to. init subscribes refreshUI to FH_RESOURCE events and draws at once. refreshUI
 * ignores other jigsaws, stores the new level and redraws. OnDisable unsubscribes only while
 * connected to the server.
 */
using UnityEngine;
using UnityEngine.UI;
using HeavyDutyInspector;
using System.Collections.Generic;
using System.Linq;
using Common.Resource;
using Common.Data;
using Common.Settings;
using Engine.Net;

public class Foothold10 : FootholdBase
{

    #region Inspector

    [HeavyDutyInspector.Comment("LV元件", HeavyDutyInspector.CommentType.Info)]
    public GameObject LVInfo;

    [HeavyDutyInspector.Comment("Upgrade元件", HeavyDutyInspector.CommentType.Info)]
    public GameObject UpgradeInfo;

    [HeavyDutyInspector.Comment("LV 文字欄位", HeavyDutyInspector.CommentType.Info)]
    public Text LVTxt;

    [HeavyDutyInspector.Comment("LV Upgrade文字欄位", HeavyDutyInspector.CommentType.Info)]
    public Text UpgradeLVTxt;

    #endregion

    public override void init(Common.MaterialItem.JigSawItemBase jigsawInfo, int index, bool play = false, System.Action callback = null)
    {
        base.init(jigsawInfo, index, play, callback);
        JigsawController.JgUIData.JigsawEvent.AddCallback(JigsawDataType.FH_RESOURCE, refreshUI);

        UpdateFootholdDisplay();
    }

    public override void UpdateFootholdDisplay()
    {
        UpdateFoothold();
        UpdateInfo();
    }

    int FootholdLV
    {
        get { return (int)_footholdData.Data[0]; }
    }

    void UpdateFoothold()
    {
        int level = FootholdLV;
        int resourceId = PBSettingsV3.Map.Foothold[_jigsawInfo.Id].Id1;
        // At max level only LVTxt changes; UpgradeLVTxt keeps whatever it showed before.
        if (FootholdLV >= PBSettingsV3.FootholdResource[resourceId].LvMax)
        {
            LVTxt.text = "Lv.Max";
        }
        else
        {
            LVTxt.text = "Lv." + level.ToString();
            UpgradeLVTxt.text = "Lv." + level.ToString();
        }
    }

    void UpdateInfo()
    {
        int level = FootholdLV;
        int resourceId = PBSettingsV3.Map.Foothold[_jigsawInfo.Id].Id1;


        if (level >= PBSettingsV3.FootholdResource[resourceId].LvMax)
        {
            LVInfo.SetActive(true);
            UpgradeInfo.SetActive(false);
        }
        else
        {
            // Costs are those of the next level; for example, at level 3 the costs for level 4 are
            // checked.
            var itemlst = PBResource.GetCostItemsFromResourceFoothold(resourceId, level + 1);
            var resultList = new List<bool>();
            itemlst.ForEach(c => resultList.Add(PBDatas.UserData.DoesEnoughtResource(c)));

            // Exactly one of the two widgets is visible: LVInfo when any cost item is short,
            // UpgradeInfo when none are. An empty cost list therefore shows UpgradeInfo.
            LVInfo.SetActive(resultList.Where(c => c == false).Count() > 0);
            UpgradeInfo.SetActive(resultList.Where(c => c == false).Count() <= 0);
        }
    }

    void refreshUI(params object[] obj)
    {
        // obj[0] is the jigsaw id and obj[1] is the new level written into the foothold data.
        if ((int)obj[0] != _jigsawInfo.Id)
        {
            return;
        }
        _footholdData.Data[0] = (int)obj[1];
        UpdateFootholdDisplay();
    }

    void OnDisable()
    {
        if (!NetManager.IsConnectToServer())
        {
            return;
        }

        JigsawController.JgUIData.JigsawEvent.RemoveCallback(JigsawDataType.FH_RESOURCE, refreshUI);
    }

}
