/*
 * Adjusts the requirement value shown in the create panel. showAbilityTxt turns a progress of 0
 * into a null Value and shows entry 256, the same entry AllianceInfoUI shows for a zero FnNum. Any
 * other progress is stored as an int and counted up in the text over 0.1 seconds. The inherited
 * step, max and min read League Fixed entries 11, 13 and 12.
 */
using UnityEngine;
using UnityEngine.UI;
using Engine.Utility;
using Engine;
using Common.Data;
using Common.Settings;
using DG.Tweening;

public class AllianceLimitObj : AllianceAddSubBase
{
    protected override void showAbilityTxt(float before, float progress)
    {
        if (progress == 0)
        {
            Value = null;
            ShowText.text = Value != null ? Value.ToString() : PBSettingsV3.League.String[256].Msg;
        }else{
            Value = (int)progress;
            DOVirtual.Float(before,progress,0.1f,x=>ShowText.text = ((int)x).ToString());
        }
        RunCallBack();
    }

    protected override int distanceNum
    {
        get{return PBSettingsV3.League.Fixed[11].Value;}
    }
    protected override int distanceMaxNum
    {
        get{return PBSettingsV3.League.Fixed[13].Value;}
    }
    protected override int distanceMinNum
    {
        get{return PBSettingsV3.League.Fixed[12].Value;}
    }
}
