/*
 * Fills one row of the battle-report panel from a CrossBattleInfo. The row shows the name, points,
 * kills, rounds and remaining strength, the pass and result icons, and the gained and battle
 * points. OpenPointObj shows or hides the points sub-panel.
 */
using System;
using DG.Tweening;
using UnityEngine;
using Common.Data;
using Common.Players;
using Common.Resource;
using Common.Settings;
using Engine.Utility;
using HeavyDutyInspector;
using Json = System.Collections.Generic.Dictionary<string, object>;
using JsonArray = System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>>;
using UnityEngine.UI;

/// <summary>
/// 戰神賽 戰况面板基本
/// </summary>
public class CrossRpTabObj : MonoBehaviour
{
    [Comment("名字", CommentType.Info)]
    public Text NameTxt;

    [Comment("積分", CommentType.Info)]
    public Text PointTxt;

    [Comment("關卡突破", CommentType.Info)]
    public Text StageTxt;

    [Comment("使用回合", CommentType.Info)]
    public Text RoundTxt;

    [Comment("剩餘兵力", CommentType.Info)]
    public Text RemainHpTxt;

    [Comment("勝負ICON", CommentType.Info)]
    public GameObject ResultObj;

    [Comment("通關 ICON", CommentType.Info)]
    public GameObject PassObj;

    [Comment("積分面版", CommentType.Info)]
    public GameObject PointObj;

    [Comment("獲得績分", CommentType.Info)]
    public Text ResultPointTxt;

    [Comment("當時績分", CommentType.Info)]
    public Text BattlePointTxt;

    public void SetInfo(string name, CrossBattleInfo data)
    {
        //預設 
        PassObj.SetActive(false);
        ResultObj.SetActive(false);

        NameTxt.text = name;
        PointTxt.text = data.Point.ToString();
        StageTxt.text = data.KillNum.ToString();

        // Pass and Result are numeric flags; any nonzero value shows its icon.
        PassObj.SetActive(Convert.ToBoolean(data.Pass));
        ResultObj.SetActive(Convert.ToBoolean(data.Result));

        RoundTxt.text = data.Round.ToString();
        // Message 45 is used as a template that the remaining strength is combined into.
        RemainHpTxt.text = PBSettingsV3.Cross.String[45].Msg.ExCombineString(data.RemainHp.ToString());

        //獲得績分
        var nStr = data.ResultPoint < 0 ? 78 : 77;
        // A negative ResultPoint picks message 78; zero and positive values pick 77.
        ResultPointTxt.text = PBSettingsV3.Cross.String[nStr].Msg.ExCombineString(data.ResultPoint.ToString());
        BattlePointTxt.text = data.BattlePoint.ToString();
    }

    /// <summary>
    /// 開啟積分面版
    /// </summary>
    public void OpenPointObj(bool status)
    {
        PointObj.SetActive(status);
    }
}
