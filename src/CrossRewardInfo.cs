/*
 * Fills one reward ranking row: an alternating background by rank, a top-three icon or the rank
 * text, and reward icons from the package ID in the Json.
 */
using UnityEngine;
using UnityEngine.UI;
using Common.Resource;
using Cyrevio.Common.Settings;
using Common.Settings;

public class CrossRewardInfo : MonoBehaviour
{
    [HeavyDutyInspector.Comment("獎勵位置", HeavyDutyInspector.CommentType.Info)]
    public GameObject[] RewardObjs;
    [HeavyDutyInspector.Comment("前三個獎勵顯示", HeavyDutyInspector.CommentType.Info)]
    public GameObject[] Top3RewardIcon;
    [HeavyDutyInspector.Comment("單雙背景", HeavyDutyInspector.CommentType.Info)]
    public GameObject[] RowBg;

    [HeavyDutyInspector.Comment("獎勵順序", HeavyDutyInspector.CommentType.Info)]
    public Text RewardIndex;

    public void SetReward(int seq, Json data,bool showTop3 = true)
    {
        RowBg.ForEach(x => x.SetActive(false));

        // Odd seq uses background 0 and even seq uses background 1, so 1 and 3 pick 0 and 2 picks
        // 1.
        int row = seq % 2 != 0 ? 0 : 1;

        RowBg[row].SetActive(true);

        RewardIndex.text = string.Empty;
        Top3RewardIcon.ForEach(x => x.SetActive(false));
        // Expects seq to start at 1. Ranks 1 to 3 show Top3RewardIcon[seq-1] when showTop3 is set;
        // otherwise entry 0 of data is shown as text.
        if(seq < 4 && showTop3 != false)
        {
            Top3RewardIcon[seq-1].SetActive(true);
        }
        else
        {
            RewardIndex.text = (string)data[0];
        }

        

        RewardObjs.ForEach(x => x.ExRemoveAllChildren());

        // Each package item goes into the slot with the same index, so the package must not hold
        // more items than RewardObjs has slots.
        var item = PBResource.GetResoureItemsFromPackage((int)data[1]);
        int max = item.Length;

        for (int i = 0; i < max; i++)
        {
            item[i].AddIconObj(RewardObjs[i]);
        }

    }

}
