/*
 * Holds three rows of skill text fields and resolves office UI data by the controller's SID; Show
 * takes a product but writes to none of these fields.
 */
using UnityEngine;
using Assets.Common.Scripts.Datas.UIData;
using Common.Data;
using Engine.Net;
using Engine.Datas;
using UnityEngine.UI;
using HeavyDutyInspector;
/// <summary>
/// *父物見控制子物件的顯示狀態
/// </summary>

public class OfficeSkillSet : MonoBehaviour
{
    [Comment("技能第一列 - 類型 lv", CommentType.Info)]
    public Text[] _txtFirst;

    [Comment("技能第二列 產量", CommentType.Info)]
    public Text[] _txtSec;

    [Comment("技能第三列 回復量", CommentType.Info)]
    public Text[] _txtThird;

    OfficeMallItamStruct ItemStruct;

    public void Show(OfficeMallItamStruct itemStruct)
    {
    }

    OfficeUIData OfficeData
    {
        get { return (OfficeUIData)PBDatas.UIDatas.UI(SID.OfficeController); }
    }
}
