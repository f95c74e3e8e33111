/*
 * Shows the member list of the player's alliance. addObject loads the prefab, and init fills name
 * and badge, builds the list and subscribes UpdatAllianceMemberList to MemberListUpdate events,
 * which OnDestroy unsubscribes. The scroll view gets only an item count, and SetItemBox fills each
 * row from MemberData in settings mode with updateMemberList as its refresh callback. The quit
 * button asks for confirmation, sends RID457Request and on success clears the alliance data,
 * closes the panel and updates the stage.
 */
using System.Collections;
using System.Collections.Generic;
using Common.Settings;
using Engine.Message;
using Engine.Net;
using UnityEngine;
using UnityEngine.UI;
using Assets.Alliance.Scripts;

public class AllianceMemberListUI : MonoBehaviour
{
    [HeavyDutyInspector.Comment("聯盟名稱", HeavyDutyInspector.CommentType.Info)] public Text NameTxt;
    [HeavyDutyInspector.Comment("聯盟人數", HeavyDutyInspector.CommentType.Info)] public Text MemberNumTxt;
    [HeavyDutyInspector.Comment("徽章圖", HeavyDutyInspector.CommentType.Info)] public RawImage BadgeImg;
    [HeavyDutyInspector.Comment("選單物件", HeavyDutyInspector.CommentType.Info)] public ScrollRectV2_Resource LayoutGroup;

    #region Element

    public static GameObject addObject(GameObject parent)
    {
        var prefabObj = Resources.Load("Alliance/Prefab/AllianceMemberListUI", typeof(GameObject)) as GameObject;
        if (prefabObj == null) return null;
        var go = parent.ExAddChild(prefabObj);
        go.transform.GetComponent<AllianceMemberListUI>().init();

        return go;
    }

    void init()
    {
        NameTxt.text = UserData.AllianceData.Info.Name;
        BadgeImg.ExSetTexture(AllianceConfig.BadgePath(UserData.AllianceData.Info.Badge));
        UpdatAllianceMemberList();
        AllianceConfig.ThisUIData.AllianceEvent.AddCallback(AllianceDataType.MemberListUpdate, UpdatAllianceMemberList);
    }

    /// <summary>
    /// A parameterless wrapper so the refresh fits the Action callback that rows take.
    /// </summary>
    void updateMemberList()
    {
        UpdatAllianceMemberList();
    }


    /// <summary>
    /// 設置列表
    /// </summary>
    public void SetItemBox(int index, GameObject go)
    {
        // Skips filling when the list is empty; otherwise index must be below memberList.Count.
        if (memberList.Count > 0)
        {
            go.GetComponent<AllianceMemberListRow>().SetInfo(index, memberList[index], true, updateMemberList);
        }
    }

    /// <summary>
    /// 取得成員列表
    /// </summary>
    public void UpdatAllianceMemberList(object[] param = null)
    {
        // The member data is reordered before the item count is set, so rows filled afterwards
        // read the new order.
        UserData.AllianceData.UpdateOrderMemberData();

        LayoutGroup.itemCount = memberList.Count;

        // Reads the same list as memberList, so the shown total matches the row count.
        int totalNum = UserData.AllianceData.MemberData.Count;
        MemberNumTxt.text = PBSettingsV3.League.String[258].Msg.ExCombineString(totalNum, AllianceConfig.LimitNumStr);
    }

    public void StopScroll()
    {
        LayoutGroup.StopMovement();
    }

    /// <summary>
    /// Returns the shared list itself, so row indices follow its current order.
    /// </summary>
    private List<AllianceMemberData> memberList
    {
        get
        {
            return UserData.AllianceData.MemberData;
        }
    }

    public AllianceUserData UserData
    {
        get
        {
            return AllianceConfig.ThisUIData.UserDta;
        }
    }

    #endregion

    public void OnClose()
    {
        Destroy(gameObject);
    }

    void OnDestroy()
    {
        AllianceConfig.ThisUIData.AllianceEvent.RemoveCallback(AllianceDataType.MemberListUpdate, UpdatAllianceMemberList);
    }

    public void OnQuite()
    {
        // Yes calls quiteAllianceRequest; No passes null and does nothing.
        CommonMessage.createYesNoUI(PBSettingsV3.League.String[279].Msg, quiteAllianceRequest, null, PBSettingsV3.League.String[280].Msg, string.Empty, string.Empty);
    }

    void quiteAllianceRequest(object[] param)
    {
        CoroutineV2.Single(QuiteAlliance()).Start();
    }

    IEnumerator QuiteAlliance()
    {
        DebugEx.Log("SendRID 457 : 退出聯盟");
        RID457Request req = new RID457Request();
        yield return NetManager.Send(req);
        // An incorrect result shows nothing.
        if (req.IsResultCorrect())
        {
            /// 未加入任何聯盟
            if (req.Status == 0)
            {
                // Data is cleared before the stage update; Unity's Destroy takes effect after the
                // current frame, so the stage update that follows still runs.
                AllianceConfig.ThisUIData.ClearData();
                Destroy(gameObject);
                AllianceController.UpdateStage();
            }
            /// 12 會長不可退出
            else
            {
                // Status 11 shows string 178, 12 shows 179, and any other non-zero status shows
                // 152.
                var err = req.Status == 11 ? 178 : req.Status == 12 ? 179 : 152;
                CommonMessage.createOkUI(PBSettingsV3.League.String[err].Msg, null, PBSettingsV3.League.String[280].Msg, string.Empty);
            }
        }
    }
}
