/*
 * Builds the cross-ranking list: addObject instantiates the prefab and runs init, which reads the
 * rank rows and the user's own row for one CrossRankUpdateType from the CrossUIData in PBDatas.
 * init moves the user's row ahead of rows with the same Rank and sets the scroll item count. For
 * USER lists it also scrolls to the user. SetRewardBox then fills each row object from _rankLists
 * by index. checkInList searches _rankLists by the user's nickname, so _rankLists must be assigned
 * before it is read.
 */
using Common.Settings;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Common.Data;
using Assets.Common.Scripts.Datas.UIData;
using HeavyDutyInspector;

public class CrossTotalRankUI : MonoBehaviour
{

    [Comment("選單物件", CommentType.Info)]
    public ScrollRectV2_Resource LayoutGroup;

    [Comment("無排行資料提示", CommentType.Info)]
    public GameObject NoRankHint;

    [Comment("使用者排名", CommentType.Info)]
    public CrossRankInfoRow UserInfoObj;

    /// <summary>
    /// Rows shown by the scroll list, in display order; SetRewardBox indexes into it.
    /// </summary>
    List<CrossInfoData> _rankLists;

    //初始化

    public static GameObject addObject(GameObject parent, CrossRankUpdateType type)
    {
        // Loads the prefab from Resources, adds it under parent and runs the private init on its
        // CrossTotalRankUI component, so this is the way in for callers.
        GameObject tPrefab = Resources.Load("Cross/Prefab/CrossTotalRankUI", typeof(GameObject)) as GameObject;

        GameObject tGameObjs = parent.ExAddChild(tPrefab);

        tGameObjs.transform.GetComponent<CrossTotalRankUI>().init(type);

        return tGameObjs;
    }

    void init(CrossRankUpdateType type)
    {
        // Resets the count first so an empty result leaves no rows on screen.
        LayoutGroup.itemCount = 0;

        _rankLists = new List<CrossInfoData>();

        _rankLists.Clear();
        _rankLists = ThisUIData.GetRankInfo(type);
        // checkInList reads the _rankLists assigned just above, so the tie reordering only runs
        // when the user's nickname is in the data.
        _rankLists = checkInList != -1 ? SortSelfToFirst(ThisUIData.GetRankInfo(type)) : ThisUIData.GetRankInfo(type);

        NoRankHint.SetActive(false);

        // The user's own row is only filled when the data has an entry for this type; otherwise it
        // keeps whatever it showed before.
        if(ThisUIData.GetUserRankInfo(type) != null)
        {
            UserInfoObj.SetInfo(ThisUIData.GetUserRankInfo(type));
        }

        if (_rankLists.Count > 0)
        {
            LayoutGroup.itemCount = _rankLists.Count;

            // Only the USER list scrolls to the user's row.
            if (type == CrossRankUpdateType.USER)
            {
                int tIndex = checkInList;
                

                // Index 0 is already at the top, so no scroll is requested for it.
                if (tIndex != 0) LayoutGroup.ScrollToItem(tIndex);
            }
        }
        else
        {
            NoRankHint.SetActive(true);
        }
    }

    List<CrossInfoData> SortSelfToFirst(List<CrossInfoData> data)
    {
        // Each pass swaps the row at the user's position with the row above while both have the
        // same Rank and the user is not at index 0, re-reading the position through checkInList
        // every time; e.g. with Ranks 1,2,2 and the user at index 2, the first pass swaps indexes
        // 1 and 2.
        for (int i = checkInList; i != 0 && data[i].Rank == data[i - 1].Rank; i = checkInList)
        {
            var temp = data[i - 1];
            data[i - 1] = data[i];
            data[i] = temp;
        }

        return data;
    }

    /// <summary>
    /// Linear search of _rankLists for the first row whose UserName equals the player's nickname;
    /// gives its index, or -1 when absent or when the list is empty.
    /// </summary>
    int checkInList
    {
        get
        {
            int count = _rankLists.Count;

            
            for(int i = 0; i < count; i++)
            {
                var one = _rankLists[i];
                if (one.UserName == PBDatas.UserData.NickName) return i;
            }
            return -1;
        }
    }

    CrossUIData ThisUIData
    {
        get
        {
        
            // The `as` cast gives null when the registered UI data is not a CrossUIData.
            return PBDatas.UIDatas.UI(SID.CrossController) as CrossUIData;
        }
    }

    /// <summary>
    /// 設定排行榜資訊
    /// </summary>
    /// <param name="index"></param>
    /// <param name="go"></param>
    public void SetRewardBox(int index, GameObject go)
    {
        // Fills the row object go from _rankLists[index] by way of its CrossRankInfoRow; it does
        // nothing while the list is empty.
        if (_rankLists.Count > 0)
        {
            go.GetComponent<CrossRankInfoRow>().SetInfo(_rankLists[index]);
        }
    }

    

}
