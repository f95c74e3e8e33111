/*
 * Shows the user's level and experience progress in the top bar. Initial subscribes UpdateLevel to
 * LEVEL events and UpdateExp to FRAME events, Delect removes both, and ResetObj runs both.
 * UpdateExp caches the progress fields that showMoneyTip later reads, so the tip shows the values
 * from the last refresh.
 */
using UnityEngine;
using UnityEngine.UI;
using Common.Data;
using Engine.Net;
using Engine.Settings;
using HeavyDutyInspector;
using System;
using Common.Settings;
using Assets.Common.Scripts.Datas.UIData;
using Common.Resource;
using Assets.Common.Scripts.Datas;


public class TopBarLevelObj : BaseTopBarObj
{
    [Comment("等級", CommentType.Info)]
    public Text Level;

    [Comment("經驗值", CommentType.Info)]
    public Text Exp;

    [Comment("經驗條", CommentType.Info)]
    public Image ExpBar;

    /// <summary>
    /// Cached by UpdateExp and read by showMoneyTip.
    /// </summary>
    private float _expPercent;
    private int _currentExp;
    private int _nextExp;
    private int _userExp;

    public override TopBarObj Type
    {
        get
        {
            return TopBarObj.TopBarLevelObj;
        }
    }

    public override void Initial()
    {
        PBDatas.UserData.UserEvent.AddCallback(UpdateUserData.Event.UpdateUserDataType.LEVEL, UpdateLevel);
        PBDatas.UserData.UserEvent.AddCallback(UpdateUserData.Event.UpdateUserDataType.FRAME, UpdateExp);
    }

    public override void Delect()
    {
        PBDatas.UserData.UserEvent.RemoveCallback(UpdateUserData.Event.UpdateUserDataType.LEVEL, UpdateLevel);
        PBDatas.UserData.UserEvent.RemoveCallback(UpdateUserData.Event.UpdateUserDataType.FRAME, UpdateExp);
    }

    public override void ResetObj()
    {
        UpdateLevel();
        UpdateExp();
    }

    private void UpdateLevel(object[] obj = null)
    {
        if (SettingsManager.IsLoaded && Level != null)
        {
            Level.text = PBDatas.UserData.Level.ToString();
        }
    }

    public void UpdateExp(object[] obj = null)
    {
        // Nothing is drawn until settings are loaded, or when neither experience widget is
        // assigned.
        if ((!SettingsManager.IsLoaded || (Exp == null && ExpBar == null)))
        {
            return;
        }

        if (LVMax)
        {
            if (Exp != null)
            {
                Exp.text = "100%";
            }

            if (ExpBar != null)
            {
                ExpBar.fillAmount = 100;
            }
        }
        else
        {
            // Frame is used as total experience. With Frame 1500, level start 1000 and next level
            // 2000, current is 500 and next is 1000, so the bar shows 0.5 and the text shows
            // 50.00%. A span of zero or less counts as full.
            _userExp = PBDatas.UserData.Frame;

            int lv = PBDatas.UserData.Level;
            _currentExp = PBDatas.UserData.Frame - PBSettingsV3.Level.GetUserExp(lv);
            _nextExp = PBSettingsV3.Level.GetUserExp(lv + 1) - PBSettingsV3.Level.GetUserExp(lv);
            _expPercent = _nextExp <= 0 ? 1 : (float)_currentExp / (float)_nextExp;

            if (Exp != null)
            {
                Exp.text = "{1}%".ExCombineString((_expPercent * 100f).ToString("0.00"));
            }
            if (ExpBar != null)
            {
                ExpBar.fillAmount = _expPercent;
            }
        }
    }

    bool LVMax
    {
        get
        {
            // The level is compared with Fixed row 48's value, and reaching or passing it counts
            // as max level.
            int _LVMax = (int)PBSettingsV3.Fixed[48].Value;
            return PBDatas.UserData.Level >= _LVMax;
        }
    }

    public void showMoneyTip()
    {
        // At max level a fixed message is shown; otherwise string 2001 receives the current
        // amount, the span and the percent cached by the last UpdateExp.
        if (LVMax)
        {
            TipManager.ShowTip(Tip.TipID.NormalTip, PBSettingsV3.String[2007].Msg, new Vector3(180, 485, 0));
        }
        else
        {
            var text = PBSettingsV3.String[2001].Msg.ExCombineString(_currentExp, _nextExp, (_expPercent * 100).ToString("#0.00"));
            TipManager.ShowTip(Tip.TipID.NormalTip, text, new Vector3(180, 485, 0));
        }
    }
}
