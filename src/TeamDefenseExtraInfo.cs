/*
 * Shows the team's bonus percentage for each attribute. Each of the four attributes is counted,
 * and every hero beyond the first of the same attribute adds one settings-table rate. The result
 * is rounded up with ExCeiling. Example: three Blue heroes give (3 − 1) × rate, while zero or one
 * Blue hero gives 0.
 */
using static Common.Data.PBDatas;
using Common.Players;
using Common.Settings;
using System.Collections.Generic;
using UniLinq;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 顯示, 目前隊伍的屬性詳細
/// </summary>
public class TeamDefenseExtraInfo : MonoBehaviour
{
    public Text Title;
    public Text Btxt;
    public Text RTxt;
    public Text GTxt;
    public Text YTxt;

    /// <summary>
    /// 傳入 隊伍陣列,玩家陣位信息
    /// </summary>
    public void UpdateInfo(List<ExtraAttributeStruct> lists)
    {

        Title.text = PBSettingsV3.String[1555].Msg;
        // The per-extra-hero rate is read from the settings table each time the bar updates.
        float extraNum = PBSettingsV3.Fixed[4105].Value;
        float Blue = lists.Where(c => c.Player.Attribute == PlayerAttribute.Blue).Count();
        float Red = lists.Where(c => c.Player.Attribute == PlayerAttribute.Red).Count();
        float Green = lists.Where(c => c.Player.Attribute == PlayerAttribute.Green).Count();
        float Yellow = lists.Where(c => c.Player.Attribute == PlayerAttribute.Yellow).Count();

        Blue = (Blue > 1) ? (Blue - 1) * extraNum : 0;
        Red = (Red > 1) ? (Red - 1) * extraNum : 0;
        Green = (Green > 1) ? (Green - 1) * extraNum : 0;
        Yellow = (Yellow > 1) ? (Yellow - 1) * extraNum : 0;
        Set(Blue.ExCeiling(), Red.ExCeiling(), Green.ExCeiling(), Yellow.ExCeiling());
    }

    /// <summary>
    /// Writes each value as an integer followed by a percent sign.
    /// </summary>
    void Set(int b, int r, int g, int y)
    {
        Btxt.text = b.ToString() + "%";
        RTxt.text = r.ToString() + "%";
        GTxt.text = g.ToString() + "%";
        YTxt.text = y.ToString() + "%";
    }
}
