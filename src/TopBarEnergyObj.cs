/*
 * Shared base for top bar energy counters. Subclasses set the string id, item id and timing
 * fields, and this class draws the "n / max" text, the fill bar and the tips. TipStr builds the
 * tip text from those fields, and the two virtual positions let subclasses place the tips.
 */
using UnityEngine;
using UnityEngine.UI;
using Common.Data;
using Common.Settings;
using Engine.Net;
using HeavyDutyInspector;
using Assets.Tip.Scripts.Events;

public abstract class TopBarEnergyObj : BaseTopBarObj
{
    [Comment("能量數", CommentType.Info)]
    public Text EnergyNum;

    [Comment("能量條", CommentType.Info)]
    public Image EnergyBar;

    protected int _duration;
    protected int _totalTime;
    protected int _strID;
    protected int _itemID;

    protected void SetEnergyNum(int newNum, int maxNum)
    {
        if (EnergyNum == null)
        {
            return;
        }

        EnergyNum.text = string.Format("{0} / {1}", newNum, maxNum);
        // Values at or below the max stay white; over the max, as in 120 / 100, the text turns
        // light red.
        if (maxNum >= newNum)
        {
            EnergyNum.color = Color.white;
        }
        else
        {
            EnergyNum.color = ColorEx.GetColorFromRGB(255, 145, 145);
        }
    }

    protected void SetEnergyBar(int newNum, int maxNum)
    {
        if (EnergyBar == null)
        {
            return;
        }

        // While offline the bar keeps its last fill. Online, 30 of 120 gives 0.25 through float
        // division.
        if (NetManager.IsConnectToServer())
        {
            EnergyBar.fillAmount = (1.0f * newNum) / maxNum;
        }
    }

    protected void ShowResourceTip(int num, GameObject target = null)
    {
        TipManager.ShowResourceTip(num, EngerTipPosition, true, target);        
    }

    public virtual Vector3 EngerTipPosition
    {
        get
        {
            return new Vector3(0, 0, 0);
        }
    }

    public virtual void ShowDurationTip()
    {
        TipManager.ShowTip(Tip.TipID.ItemTip, TipStr, getPosition);
    }

    public virtual Vector3 getPosition
    {
        get
        {
            return new Vector3(0, 0, 0);
        }
    }

    protected string TipStr
    {
        get
        {
            // 如果是包含全部恢復時間的訊息，則顯示全部恢復時間、一點的回復時間、以及總數量
            if (_totalTime > 0)
            {
                return PBSettingsV3.String[_strID].Msg.ExCombineString(
                    _totalTime.ExFormatTimeHHMMSS(), _duration.ExFormatTimeMMSS(),
                    PBDatas.UserData.Stamina + "/" + PBDatas.UserData.StaminaMax);
            }

            if (_itemID != 0)
            {
                var item_name = PBSettingsV3.String[2002].Msg.ExCombineString(PBSettingsV3.Basic[_itemID].CnName);

                return PBSettingsV3.String[_strID].Msg.ExCombineString(item_name, item_name,
                    PBDatas.UserData.Stamina + "/" + PBDatas.UserData.StaminaMax);
            }

            return string.Empty;
        }
    }

    public void OnBuy()
    {

    }
}
