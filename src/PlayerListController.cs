/*
 * Lists the player's heroes in a ScrollRectV2, filtered and sorted by the stage's FilterData.
 * ShowStage and the sort panel's OK both call FilterList, which rebuilds _nowList and sets
 * itemCount so the list refills. SetCardBox matches the (index, cell) fill signature and draws the
 * hero at that index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Assets.Common.Scripts.Datas.UIData;
using Assets.Common.Scripts.Stage;
using Common.Data;

// 英雄列表
public class PlayerListController : BaseUIStage
{
    public ScrollRectV2 LayoutGroup;

    List<string> _nowList;

    public override SID NowSID
    {
        get { return SID.PlayerListController; }
    }

    public override IEnumerator ShowStage(SID fromSid, object[] param)
    {
        FilterList();
        yield break;
    }

    void FilterList()
    {
        _nowList = SortCardMethod.GetFilterList(PBDatas.PlayerData.GetHeroList, ThisUIData.FilterData);
        LayoutGroup.itemCount = _nowList.Count;
    }

    /// <summary>
    /// 排序: the sort panel edits FilterData, and OK lists the heroes again.
    /// </summary>
    public void OnClickFilter()
    {
        PlayerClassifyUI.Show(ThisUIData.FilterData, FilterList, SortMsgType.NORMAL);
    }

    public void SetCardBox(int index, GameObject go)
    {
        // index must be below _nowList.Count, which holds while itemCount is taken from the same
        // list.
        go.GetComponent<BoxSmallCard>().SetBoxData(_nowList[index], null);
    }

    PlayerListUIData ThisUIData
    {
        get { return (PlayerListUIData)UIData; }
    }
}
