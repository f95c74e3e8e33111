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
        _nowList = SortCardMethod.GetFilterList(PBDatas.PlayerData.GetHeroList, ThisUIData.FilterData);
        LayoutGroup.itemCount = _nowList.Count;
        yield break;
    }

    public void SetCardBox(int index, GameObject go)
    {
        go.GetComponent<BoxSmallCard>().SetBoxData(_nowList[index], null);
    }

    PlayerListUIData ThisUIData
    {
        get { return (PlayerListUIData)UIData; }
    }
}
