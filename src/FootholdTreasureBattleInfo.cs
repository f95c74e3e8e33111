/*
 * Fills the single chest entry of a treasure foothold: the chest image set by treasure type, a
 * clear marker read from the foothold data, and a reward preview tip.
 */
using System;
using Common.Resource;
using Common.Settings;
using Engine.Utility;
using UnityEngine;
using UnityEngine.UI;
using Settings = Common.Settings;

public class FootholdTreasureBattleInfo : FootholdBattleInfoBase
{
    [HeavyDutyInspector.Comment("已通關得到獎勵", HeavyDutyInspector.CommentType.Info)]
    public GameObject ClearObj;
    [HeavyDutyInspector.Comment("寶箱類型", HeavyDutyInspector.CommentType.Info)]
    public Image TreasureImg;

    FootholdData _info;

    FootholdTreasureType _type;

    public void SetSubStateData(int seq, int subID, FootholdData info, Action<int> callBack, FhActiveBattleType activityType = FhActiveBattleType.Nil)
    {
        SetSubStateData(seq, subID, callBack, activityType);
        _info = info;
        // The chest type comes from settings by info.Id and is kept for ShowTip.
        _type = PBSettingsV3.FootholdBattle.Treasure[_info.Id].TreasureType;
        JigsawController.Instance.SourceManager.TreasureBgSetting.Set(TreasureImg, _type);
        // _subId is read after the base overload has received subID; element 0 of that entry is
        // used as the clear flag.
        var pass = (bool)(info.Data[_subId][0]);
        ClearObj.SetActive(pass);
    }

    /// <summary>
    /// 顯示獎勵預覽
    /// </summary>    
    public void ShowTip()
    {
        // The message id is offset by the chest type, e.g. a type value of 2 gives 1873; the tip
        // sits 20 units above the chest image.
        TipManager.ShowTip(Tip.TipID.ItemTip, Settings.PBSettingsV3.String[1871 + (int)_type].Msg,
            new Vector3(TreasureImg.transform.position.x, TreasureImg.transform.position.y + 20, 0), null);
    }
}
