/*
 * Shows the user's gold in the top bar. Initial subscribes OnReset to GOLD updates, Delect
 * unsubscribes it, and ResetObj draws the current amount.
 */
using UnityEngine;
using UnityEngine.UI;
using Common.Data;
using Common.Settings;
using Assets.Tip.Scripts;
using HeavyDutyInspector;

public class TopBarGoldObj : BaseTopBarObj
{
    [Comment("元寶數量", CommentType.Info)]
    public Text Number;

    [Comment("縮短顯示為x萬x千", CommentType.Info)]
    public bool Shorten;

    /// <summary>
    /// 當前種類
    /// </summary>
    public override TopBarObj Type
    {
        get
        {
            return TopBarObj.TopBarGoldObj;
        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public override void Initial()
    {
        PBDatas.UserData.UserEvent.AddCallback(UpdateUserData.Event.UpdateUserDataType.GOLD, OnReset);
    }

    /// <summary>
    /// 刪除物件
    /// </summary>
    public override void Delect()
    {
        PBDatas.UserData.UserEvent.RemoveCallback(UpdateUserData.Event.UpdateUserDataType.GOLD, OnReset);
    }

    /// <summary>
    /// 重置物件
    /// </summary>
    public override void ResetObj()
    {
        OnReset();
    }

    /// <summary>
    /// 更新物件
    /// </summary>
    public void OnReset(object[] param = null)
    {
        if (Number == null)
        {
            return;
        }

        var gold = PBDatas.UserData.Gold;
        // Shorten formats the amount with ExFormatCurrency; otherwise the full integer is printed.
        Number.text = Shorten ? gold.ExFormatCurrency() : gold.ToString();
    }

    /// <summary>
    /// 按下購買事件
    /// </summary>
    public void OnBuyGold()
    {

    }

    public void showGoldTip(){
        // The tip text is Basic row 1's name followed directly by the gold amount, shown at a
        // fixed position.
        TipManager.ShowTip(Tip.TipID.NormalTip, PBSettingsV3.Basic[1].CnName+PBDatas.UserData.Gold.ToString(), new Vector3(180, 485, 0));
    }
}
