/*
 * A confirm dialog keyed by a CheckConfirmMethod. For the FallingOfficeSOP and OfficePointForRob
 * methods, it appends to the message the names of office point types that are already at the
 * user's maximum. Its skip toggle stores a per-day flag under the key LoginData derives from the
 * method, and cancelling clears that flag before closing.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessageCheckConfirm : MessageNormal {
    [HeavyDutyInspector.Comment("確認提示\n", HeavyDutyInspector.CommentType.Info)]
    public Text UIwarm;//資訊欄位
    private CheckConfirmType _type;
    private CheckConfirmMethod _method;

    protected override void AwakeMessage() {
        base.AwakeMessage();
        MessageCheckConfirmData info = (MessageCheckConfirmData)this.Data;
        this._type = info.ConfirmType;
        this._method = info.Method;

        if (this._method == CheckConfirmMethod.FallingOfficeSOP
                    || this._method == CheckConfirmMethod.OfficePointForRob) {
            Content.text = Content.text.ExCombineString(GetFallingOfficePoint);
        }
    }

    private string GetFallingOfficePoint {
        get {
            string msg = string.Empty;
            int maxLimit = Common.Data.PBDatas.UserData.OfficePointMax;
            // Checks point types 1 through 5 and joins the capped names with the separator placed
            // only between names. For example, if types 2 and 4 are at the cap, the result is
            // name2、name4, and if none are capped the result is empty.
            for (int i = 1; i <= 5; i++) {
                if (Common.Data.PBDatas.UserData.GetOfficePointNum((OfficePointItemType)i) >= maxLimit) {
                    if (msg != string.Empty) { msg += "、"; }
                    msg += Common.Settings.PBSettingsV3.OfficePoint.StringOfficePoint[i].Msg;
                }
            }
            return msg;
        }
    }

    //二次確認的跳過Toggle
    public virtual void OnSkipConfirm(Toggle toggle) {
        Common.Data.PBDatas.LoginData.SetSkipByKeyrForEachDay(
            Common.Data.PBDatas.LoginData.GetConfirmKeyByMethod(this._method),
            toggle.isOn);
    }

    public override void OnCancel() {
        // Clearing the skip flag here means a declined confirmation is asked again later.
        Common.Data.PBDatas.LoginData.SetSkipByKeyrForEachDay(
            Common.Data.PBDatas.LoginData.GetConfirmKeyByMethod(this._method),
            false);
        base.OnCancel();
    }
}
