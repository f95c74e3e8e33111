/*
 * Shows one alliance's details. init stores the row type and data, hides every BtnStatusObj entry
 * and opens only the one for that type, then fills the name, member count, board, join way,
 * requirement and badge. Setting the scroll list's itemCount to the member count makes the list
 * call SetItemBox for each row it draws.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Engine.Utility;
using Engine;
using Common;
using Common.Settings;
using Assets.Alliance.Scripts;
using Assets.Alliance.Scripts.Enums;
using HeavyDutyInspector;

public class AllianceInfoUI : MonoBehaviour {
    [Comment("選單物件",CommentType.Info)]
    public ScrollRectV2_Resource LayoutGroup;
    [Comment("按鈕狀態",CommentType.Info)]
    public AllianceAddObjBase[] BtnStatusObj;
    [Comment("聯盟名稱",CommentType.Info)]
    public Text AllianceNameTxt;
    [Comment("會員數文字",CommentType.Info)]
    public Text MemberNumTxt;
    [Comment("公怖欄文字",CommentType.Info)]
    public Text BoardTxt;
    [Comment("聯盟類型",CommentType.Info)]
    public Text AddTypeText;
    [Comment("戰力要求",CommentType.Info)]
    public Text LimitText;
    [Comment("徽章圖",CommentType.Info)]
    public RawImage BadgeImg;
    AllianceInfoData _data;
    AllianceRowInfoUIType _type;
    /// <summary>
    /// RECOMMAND uses BtnStatusObj[0] and INVITE uses [1]. Any other type gets null, so no action
    /// panel is opened.
    /// </summary>
    AllianceAddObjBase AddObj
    {
        get{
            switch(_type)
            {
                case AllianceRowInfoUIType.RECOMMAND:
                    return BtnStatusObj[0];
                case AllianceRowInfoUIType.INVITE:
                    return BtnStatusObj[1];
                default:
                    return null;
            }
        }
    }

    public static GameObject addObject(GameObject parent , AllianceRowInfoUIType type, AllianceInfoData data)
    {
        GameObject obj = Resources.Load("Alliance/Prefab/AllianceInfoUI", typeof(GameObject)) as GameObject;
        if (obj == null) return null;
        GameObject go = parent.ExAddChild(obj);
        go.transform.GetComponent<AllianceInfoUI>().init(type, data);
        return go;
    }
    

    void init( AllianceRowInfoUIType type, AllianceInfoData data)
    {
        _type = type;
        _data = data;
        BtnStatusObj.ForEach(x=>x.CloseUI());
        if(AddObj != null)AddObj.OpenUI(_data);
        AllianceNameTxt.text = data.Info.Name;
        MemberNumTxt.text = PBSettingsV3.League.String[258].Msg.ExCombineString(data.Info.MemberNum, AllianceConfig.LimitNumStr);
        BoardTxt.text  = data.RecruitBoard;
        // The join-way label is entry 260 plus the AddWay value; for example, an AddWay of 2 reads
        // entry 262.
        AddTypeText.text  = PBSettingsV3.League.String[260].Msg.ExCombineString(PBSettingsV3.League.String[260+(int)data.AddWay].Msg);
        // An FnNum of 0 shows entry 256 instead of the digit 0.
        LimitText.text  = PBSettingsV3.League.String[266].Msg.ExCombineString(data.Info.FnNum != 0 ? data.Info.FnNum.ToString() : PBSettingsV3.League.String[256].Msg);
        LayoutGroup.itemCount = memberList.Count;

        BadgeImg.ExSetTexture(AllianceConfig.BadgePath(_data.Info.Badge), 1, Engine.Datas.StorageType.WeakSave);
    }
        
    public void OnClose()
    {
        GameObject.Destroy(this.gameObject);
    }

    public void SetItemBox(int index, GameObject go)
    {
        // The guard stops any indexing when the member list is empty; otherwise index is expected
        // to be within the list's range.
        if (memberList.Count > 0)
        {
            go.GetComponent<AllianceMemberListRow>().SetInfo(index, memberList[index], false);
        }
    }

    List<AllianceMemberData> memberList {
        get{
            return _data.MemberData;
        }
    }
}
