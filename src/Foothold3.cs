/*
 * Treasure foothold that shows a closed or open chest and a cleared marker. Chest backgrounds are
 * styled from the treasure type through the controller's source manager, but only when a
 * controller instance exists. When foothold data is present, the clear flag of its first chest
 * entry decides which objects show.
 */
using UnityEngine;
using HeavyDutyInspector;
using Common.Settings;

public class Foothold3 : FootholdBase
{

    #region Inspector

    [HeavyDutyInspector.Comment("已通關得到獎勵", HeavyDutyInspector.CommentType.Info)]
    public GameObject ClearObj;

    /// <summary>
    /// 寶箱背景
    /// </summary>
    [HeavyDutyInspector.Comment("寶箱背景", HeavyDutyInspector.CommentType.Info)]
    public GameObject[] TreasureBg;

    /// <summary>
    /// 寶箱(關)背景
    /// </summary>
    [HeavyDutyInspector.Comment("寶箱(關)背景", HeavyDutyInspector.CommentType.Info)]
    public UnityEngine.UI.Image TreasureCloseBg;

    /// <summary>
    /// 寶箱(開)背景
    /// </summary>
    [HeavyDutyInspector.Comment("寶箱(開)背景", HeavyDutyInspector.CommentType.Info)]
    public UnityEngine.UI.Image TreasureOpenBg;

    #endregion

    public override void UpdateFootholdDisplay()
    {
        FootholdTreasureType treasureType = PBSettingsV3.FootholdBattle.Treasure[_footholdData.Id].TreasureType;

        if (JigsawController.Instance != null)
        {
            JigsawController.Instance.SourceManager.TreasureBgSetting.Set(TreasureCloseBg, treasureType, false);
            JigsawController.Instance.SourceManager.TreasureBgSetting.Set(TreasureOpenBg, treasureType, true);
        }

        if (_footholdData.Data != null)
        {
            // All chest backgrounds are hidden first so only the one picked below stays visible.
            ArrayExtension.ForEach(TreasureBg, x => x.SetActive(false));

            // Only the first key of the data is used, parsed as the chest id.
            int chestId = System.Convert.ToInt32(_footholdData.Data.Keys[0]);

            bool blisclear = (bool)_footholdData.Data[chestId][0];
            // Pass is the inverse of the clear flag, so TreasureBg[0] stays on only while the
            // chest is uncleared.
            _jigsawInfo.Pass = !blisclear;
            // 如果據點未完成 則顯示關閉的寶箱 如果完成顯示訊息
            TreasureBg[0].SetActive(_jigsawInfo.Pass);
            ClearObj.SetActive(blisclear);
            // Convert.ToInt16 maps false to 0 and true to 1: uncleared shows TreasureBg[0],
            // cleared shows TreasureBg[1]. The array therefore needs at least two entries.
            TreasureBg[System.Convert.ToInt16(blisclear)].SetActive(true);

            TreasureCloseBg.GetComponent<Animator>().Play("FootholdJump");
        }
    }

}// end class
