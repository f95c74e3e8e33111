/*
 * Buff foothold showing a buff level and whether the next level is affordable. The level comes
 * from BuffData by foothold id. The cost resource id comes from scanning the FootholdBuff table
 * for the row whose BuffId matches. init subscribes to FH_BUFF and draws directly, even without a
 * buff record. UpdateFootholdDisplay, reached through refreshUI, returns early when there is no
 * buff. OnDisable unsubscribes only while connected.
 */
using UnityEngine;
using UnityEngine.UI;
using HeavyDutyInspector;
using Common.MaterialItem;
using Common.Settings;
using Common.Settings.TablesV3;
using Common.Data;
using System.Linq;
using System.Collections.Generic;
using Common.Resource;
using Engine.Net;

public class Foothold4 : FootholdBase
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
        JigsawController.JgUIData.JigsawEvent.AddCallback(JigsawDataType.FH_BUFF, refreshUI);

        // Called directly rather than through UpdateFootholdDisplay, so a foothold with no buff
        // record still shows "Lv.1" with both info widgets hidden.
        UpdateFoothold();
        UpdateInfo();
    }

    public override void UpdateFootholdDisplay()
    {
        BuffItemDB buffitem = Common.Data.PBDatas.BuffData.GetBuffById(_footholdId);

        if (buffitem == null)
        {
            return;
        }

        UpdateFoothold();
        UpdateInfo();
    }

    void UpdateFoothold()
    {
        int id = _footholdId;

        BuffItemDB buffitem = Common.Data.PBDatas.BuffData.GetBuffById(id);

        if (buffitem == null)
        {
            UpgradeLVTxt.text = "Lv.1";
            LVTxt.text = "Lv.1";
        }
        else if (buffitem.Level >= buffitem.LevelMax)
        {
            LVTxt.text = "Lv.Max";
        }
        else
        {
            LVTxt.text = "Lv." + buffitem.Level.ToString();
            UpgradeLVTxt.text = "Lv." + buffitem.Level.ToString();

        }
    }

    void UpdateInfo()
    {
        FootholdBuffTable table = PBSettingsV3.FootholdBuff;
        int resourceId = 0;
        // The scan stops at the first match. A resourceId of 0 is treated as not found, so a row
        // whose Id is 0 counts as missing.
        foreach (FootholdBuffTable.Row item in table)
        {
            if (item.BuffId == _footholdId)
            {
                resourceId = item.Id;
                break;
            }
        }

        if (resourceId == 0)
        {
            // After logging, LVInfo and UpgradeInfo keep their previous state.
            DebugEx.LogError("ERROR  查無Buff對應的據點ID:", _footholdId);
            return;
        }

        BuffItemDB buffitem = Common.Data.PBDatas.BuffData.GetBuffById(_footholdId);

        if (buffitem == null)
        {
            LVInfo.SetActive(false);
            UpgradeInfo.SetActive(false);
            return;
        }

        if (buffitem.Level >= buffitem.LevelMax)
        {
            LVInfo.SetActive(true);
            UpgradeInfo.SetActive(false);
        }
        else
        {
            // Costs are those of the next building level; for example, buff level 2 checks the
            // level 3 costs.
            var itemlst = PBResource.GetCostItemsFromBuilding(resourceId, buffitem.Level + 1);
            var resultList = new List<bool>();
            itemlst.ForEach(c => resultList.Add(PBDatas.UserData.DoesEnoughtResource(c)));

            // LVInfo shows when any cost item is short and UpgradeInfo when none are. For example,
            // [enough, short] shows LVInfo.
            LVInfo.SetActive(resultList.Where(c => c == false).Count() > 0);
            UpgradeInfo.SetActive(resultList.Where(c => c == false).Count() <= 0);
        }
    }

    void refreshUI(params object[] obj)
    {
        // obj[0] is compared with the jigsaw id; no other payload is read.
        if ((int)obj[0] != _jigsawInfo.Id)
        {
            return;
        }
        UpdateFootholdDisplay();
    }

    void OnDisable()
    {
        if (!NetManager.IsConnectToServer())
        {
            return;
        }

        JigsawController.JgUIData.JigsawEvent.RemoveCallback(JigsawDataType.FH_BUFF, refreshUI);
    }

}
