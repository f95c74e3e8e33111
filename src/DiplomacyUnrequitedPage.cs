/*
 * Follower page built on the friend page. It reuses the parent's sorting, row filling, click
 * handling and search, but overrides the data source, page type and server request. The request
 * asks for UNREQUITED entries and stores them in a separate list, so the friend list is not
 * overwritten.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Engine.Net;

public class DiplomacyUnrequitedPage : DiplomacyFriendPage
{
    public override List<FriendData> FriendDataList
    {
        get
        {
            // Search results still take priority in search mode. Otherwise only entries whose
            // friendship is UNREQUITED are kept.
            return SearchMode ? DiplomacyMain.DiplomacyData.SearchDataList : DiplomacyMain.DiplomacyData.UnrequitedDataList.Where(c => c.Friendship == FriendshipType.UNREQUITED).ToList();
        }
    }
    public override Assets.Common.Scripts.Datas.UIData.DiplomacyPageType PageType
    {
        get { return Assets.Common.Scripts.Datas.UIData.DiplomacyPageType.Follow; }
    }

    public override IEnumerator GetFriendListsData()
    {
        DebugEx.Log("SendRID200 : 大使館開始要求追隨者清單資料");
        RID200Request req = new RID200Request(FriendReqType.UNREQUITED);
        yield return NetManager.Send(req);

        //取得回應
        if (req.IsResultCorrect())
        {
            // 沒有錯誤
            if (req.Status == 0)
            {
                DiplomacyMain.DiplomacyData.SetUnrequitedData(req.Result);
                // The subtitle that UpdateList writes still counts the NORMAL and FOLLOW entries
                // of the friend list, not this page's entries.
                UpdateList();
                gameObject.SetActive(true);
            }
            //有錯誤則彈窗
            else
            {
                CommonMessage.createOkUI(Common.Settings.PBSettingsV3.String[16004].Msg);
            }
        }
    }
}
