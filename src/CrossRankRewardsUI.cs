/*
 * Builds the list behind a rank-rewards scroll view for one reward table, chosen by
 * CrossRankRewardType as TOTAL, AREA or TOKEN. init reads an inclusive range of table entries and
 * turns each entry into a two-element JSON array holding a rank label and a reward id. It then
 * sets the item count. SetRewardBox passes the entry at a row index to that row's CrossRewardInfo.
 */
using Engine;
using Engine.Net;
using Common.Settings;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;


public class CrossRankRewardsUI : MonoBehaviour
{
    [HeavyDutyInspector.Comment("選單物件", HeavyDutyInspector.CommentType.Info)]
    public ScrollRectV2_Resource LayoutGroup;

    private List<Json> _rewardsList;
    private int _ladder = 0;

    private CrossRankRewardType _type;

    public static GameObject addObject(GameObject parent, CrossRankRewardType type)
    {
        GameObject prefab = Resources.Load("Cross/Prefab/CrossRankRewardsUI", typeof(GameObject)) as GameObject;
        GameObject NewObj = GameObjectExtension.ExAddChild(parent, prefab);

        NewObj.transform.GetComponent<CrossRankRewardsUI>().init(type);
        return NewObj;
    }

    private void init(CrossRankRewardType type)
    {
        if (!NetManager.IsConnectToServer())
            return;

        _type = type;
        
        // Each type's range is stored in the string table at 501 plus the type's integer value, as
        // a JSON array [start, last] with both ends included.
        var idx = 501 + (int)_type;
        Json rankRange = Json.Parse(PBSettingsV3.Cross.String[idx].Msg);
        int start = (int)rankRange[0];
        int last = (int)rankRange[1];

        string dataInfo = string.Empty;
        int rewardIndex = 0;

        _rewardsList = new List<Json>();
        _rewardsList.Clear();

        string formatNumSign = PBSettingsV3.Cross.String[30].Msg;
        string bigIndex = PBSettingsV3.Cross.String[68].Msg;

        // If start is past last, the list stays empty and the item count is zero.
        for (int idx2 = start; idx2 <= last; idx2++)
        {
            Json data = new Json();
            data.IsArray = true;

            // For TOTAL and AREA, the last entry is labelled from StartRank alone using
            // String[68]. Every other entry, and every TOKEN entry, uses String[30] with StartRank
            // and EndRank.
            if(idx2 == last)
            {
                switch (_type)
                {
                    case CrossRankRewardType.TOTAL:
                        dataInfo = bigIndex.ExCombineString(PBSettingsV3.Cross.Rewards[idx2].StartRank);
                        break;
                    case CrossRankRewardType.AREA:
                        dataInfo = bigIndex.ExCombineString(PBSettingsV3.Cross.GroupRewards[idx2].StartRank);
                        break;
                    case CrossRankRewardType.TOKEN:
                        dataInfo = formatNumSign.ExCombineString(PBSettingsV3.Cross.TokenRewards[idx2].StartRank, PBSettingsV3.Cross.TokenRewards[idx2].EndRank);
                        break;
                }
            }
            else
            {
                switch (_type)
                {
                    case CrossRankRewardType.TOTAL:
                        dataInfo = formatNumSign.ExCombineString(PBSettingsV3.Cross.Rewards[idx2].StartRank, PBSettingsV3.Cross.Rewards[idx2].EndRank);
                        break;
                    case CrossRankRewardType.AREA:
                        dataInfo = formatNumSign.ExCombineString(PBSettingsV3.Cross.GroupRewards[idx2].StartRank,PBSettingsV3.Cross.GroupRewards[idx2].EndRank);
                        break;
                    case CrossRankRewardType.TOKEN:
                        dataInfo = formatNumSign.ExCombineString(PBSettingsV3.Cross.TokenRewards[idx2].StartRank, PBSettingsV3.Cross.TokenRewards[idx2].EndRank);
                        break;
                }
            }

            switch (_type)
            {
                case CrossRankRewardType.TOTAL:
                    rewardIndex = PBSettingsV3.Cross.Rewards[idx2].Reward;
                    break;
                case CrossRankRewardType.AREA:
                    rewardIndex = PBSettingsV3.Cross.GroupRewards[idx2].Reward;
                    break;
                case CrossRankRewardType.TOKEN:
                    rewardIndex = PBSettingsV3.Cross.TokenRewards[ idx2].Reward;
                    break;
            }

            // Slot 0 holds the label and slot 1 the reward id.
            data[0] = dataInfo;
            data[1] = rewardIndex;
            _rewardsList.Add(data);
        }

        LayoutGroup.itemCount = _rewardsList.Count;
    }


    public void SetRewardBox(int index, GameObject go)
    {
        if (_rewardsList.Count > 0)
        {
            // Row indexes start at 0 while the rank passed on starts at 1, e.g. index 0 becomes
            // rank 1; the last argument is false only for TOKEN.
            int rank = index + 1;
            go.GetComponent<CrossRewardInfo>().SetReward(rank, _rewardsList[index], (_type != CrossRankRewardType.TOKEN));
        }
    }
}
