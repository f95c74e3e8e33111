/*
 * Shows a final reward popup on the current canvas. The title gets the ladder name, and icons are
 * laid out for the total, area and token reward lists, with the hero reward under the ladder slot.
 * Confirming runs a rewards request and then a step request in order. After that it redraws the
 * report broadcast passed in and destroys the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Common.Settings;
using Common.Resource;
using System.Collections.Generic;
using Cyrevio.Common.Settings;

public class CrossReceiveAwardsUI : MonoBehaviour
{
    [HeavyDutyInspector.Comment("全體獎勵位置", HeavyDutyInspector.CommentType.Info)]
    public GameObject TotalRankRewardPos;
    [HeavyDutyInspector.Comment("區域獎勵位置", HeavyDutyInspector.CommentType.Info)]
    public GameObject AreaRankRewardPos;
    [HeavyDutyInspector.Comment("TOKEN獎勵位置", HeavyDutyInspector.CommentType.Info)]
    public GameObject TokenRankRewardPos;
    [HeavyDutyInspector.Comment("階級獎勵位置", HeavyDutyInspector.CommentType.Info)]
    public GameObject LadderPos;

    [HeavyDutyInspector.Comment("解說文字", HeavyDutyInspector.CommentType.Info)]
    public Text TitleTxt;

    private CrossFinalReward _data;
    private CrossReportBroadcast _report;

    public static GameObject addObject(CrossFinalReward data,CrossReportBroadcast Broadcast)
    {
        GameObject prefab = Resources.Load("Cross/Prefab/CrossReceiveAwardsUI", typeof(GameObject)) as GameObject;
        var obj = MainControl.NowCanvas.ExAddChild(prefab);
        obj.transform.GetComponent<CrossReceiveAwardsUI>().init(data, Broadcast);
        return obj;
    }

    void init(CrossFinalReward data,CrossReportBroadcast Broadcast)
    {
        _report = Broadcast;
        _data = data;
        string typeString = PBSettingsV3.Cross[data.Ladder].AreaLadderName;
        // The ladder's area name is merged into the Endhint string by ExCombineString.
        TitleTxt.text = PBSettingsV3.Cross.String[(int)CrossStringIndex.Endhint].Msg.ExCombineString(typeString);

        // Each slot is emptied before icons are added, so only this data's rewards appear in it.
        TotalRankRewardPos.ExRemoveAllChildren();
        data.TotalRankRewardList.ForEach(x =>
        {
            x.AddIconObj(TotalRankRewardPos);
        });

        AreaRankRewardPos.ExRemoveAllChildren();
        data.AreaRankRewardList.ForEach(x =>
        {
            x.AddIconObj(AreaRankRewardPos);
        });

        TokenRankRewardPos.ExRemoveAllChildren();
        data.TokenRankRewardList.ForEach(x =>
        {
            x.AddIconObj(TokenRankRewardPos);
        });

        data.AddHeroReward(LadderPos);
    }

    public void OnGetReward()
    {
        // Serial waits for the rewards request to finish before UpdateStep starts. The chain is
        // started with a null owner rather than this component.
        CoroutineV2.Serial(
            CrossController.GetCrossRewardsInfo(UpdateType.Action),
            UpdateStep()).Start(null);
    }

    /// <summary>
    /// Destroys the popup and opens the jigsaw map with fixed arguments. The param array is not
    /// read.
    /// </summary>
    private void gotoEventState(object[] param)
    {
        Destroy(gameObject);
        JigsawController.OpenJigsawMap(6001, -1, SID.MainMenuController);
    }

    IEnumerator UpdateStep()
    {
        // The broadcast redraws and the popup is destroyed only after the step request finishes.
        yield return CrossController.GetCrossStep();
        _report.ShowInfo();
        Destroy(gameObject);
    }
}
