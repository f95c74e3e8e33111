/*
 * Decides whether a recommended alliance can be joined: a full alliance, a join way other than
 * ALL, or unmet ability each show a hint text and leave the join button disabled.
 */
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;
using Common.Settings;
using Assets.Alliance.Scripts.Enums;

public class AllianceAddRecomandObj : AllianceAddObjBase
{
    [Comment( "未能加入原因" )]
    public Text NoAddHintTxt;

    [Comment( "加入按鈕" )]
    public ButtonEx2 AddBtn;

    protected override void CheckStatus()
    {
        var check = false;

        // Fullness is checked first, so it wins when several checks fail.
        if( _data.Info.IsFullMember )
        {
            NoAddHintTxt.text = PBSettingsV3.League.String[267].Msg;
        }
        else
        if( _data.AddWay != AllianceAddType.ALL || !_data.Info.IsMeetAbility )
        {
            NoAddHintTxt.text = PBSettingsV3.League.String[268].Msg;
        }
        else
        {
            NoAddHintTxt.text = string.Empty;
            check = true;
        }

        AddBtn.interactable = check;
    }
}
