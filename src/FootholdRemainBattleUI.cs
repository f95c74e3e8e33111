/*
 * Builds the sub-stage list for this battle type. updateUIInfo sets the scroll list length from
 * _battleData, and SetSubStateBox fills each row from the same data by index.
 */
using System;
using Common.Data;
using Common.Settings;
using Engine.Utility;
using UnityEngine;
using UnityEngine.UI;

public class FootholdRemainBattleUI : FootholdBattleUIBase
{
    [HeavyDutyInspector.Comment("選單物件", HeavyDutyInspector.CommentType.Info)]
    public ScrollRectV2_Resource LayoutGroup;

    bool _modeFlag;
    public static GameObject addObject(GameObject parent, FootholdData data)
    {
        GameObject prefab = Resources.Load("Jigsaw/Prefab/foothold/FootholdRemainBattleUI", typeof(GameObject)) as GameObject;
        GameObject tempObject = parent.ExAddChild(prefab);
        // ActivityObj is hidden before init runs.
        tempObject.transform.GetComponent<FootholdRemainBattleUI>().ActivityObj.SetActive(false);
        tempObject.transform.GetComponent<FootholdRemainBattleUI>().init(data);
        return tempObject;
    }

    protected override void updateUIInfo()
    {
        LayoutGroup.itemCount = _battleData.GetSubStageLength;
    }

    public void SetSubStateBox(int index, GameObject go)
    {
        // The displayed sequence is 1-based: index 0 shows as 1.
        int num = index + 1;
        int subId = Convert.ToInt32(_battleData.GetSubID(index));
        // Field 1 of the sub-stage data is passed on as the remaining count and field 2 as the
        // reward, which FootholdRemainBattleInfo consumes.
        int num2 = _battleData.GetSubStateDatas(subId, 1).IntValue;
        bool pass = _battleData.IsWinStage(index);
        Json reward = _battleData.GetSubStateDatas(subId, 2);
        go.GetComponent<FootholdRemainBattleInfo>().SetSubStateData(pass, num, subId, num2, reward, OnClickStage, activityType);
    }
}
