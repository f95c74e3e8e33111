/*
 * Panel for a treasure foothold that holds one chest entry. addObject initialises it and sets the
 * chest image by treasure type, and updateUIInfo forwards the first sub-stage to
 * TreasureBattleInfo.
 */
using System;
using Common.Resource;
using Common.Settings;
using Engine.Utility;
using UnityEngine;
using UnityEngine.UI;
using Settings = Common.Settings;

public class FootholdTreasurePanel : FootholdBattleUIBase
{
    [HeavyDutyInspector.Comment("寶箱戰鬥資訊", HeavyDutyInspector.CommentType.Info)]
    public FootholdTreasureBattleInfo TreasureBattleInfo;
    [HeavyDutyInspector.Comment("寶箱類型", HeavyDutyInspector.CommentType.Info)]
    public Image TreasureImg;

    public static GameObject addObject(GameObject parent, FootholdData data)
    {
        GameObject prefab = Resources.Load("Jigsaw/Prefab/foothold/FootholdTreasurePanel", typeof(GameObject)) as GameObject;
        GameObject tempObject = parent.ExAddChild(prefab);
        tempObject.transform.GetComponent<FootholdTreasurePanel>().init(data);
        // The chest type is looked up by data.Id, the same key FootholdTreasureBattleInfo uses.
        JigsawController.Instance.SourceManager.TreasureBgSetting.Set(tempObject.transform.GetComponent<FootholdTreasurePanel>().TreasureImg, Settings.PBSettingsV3.FootholdBattle.Treasure[data.Id].TreasureType);

        return tempObject;
    }

    protected override void updateUIInfo()
    {
        // Only sub-stage 0 is shown, always as sequence 1.
        int subID = Convert.ToInt32(_battleData.GetSubID(0));
        TreasureBattleInfo.SetSubStateData(1, subID, _info, OnClickStage, activityType);
    }

}
