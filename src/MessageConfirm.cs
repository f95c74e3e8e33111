/*
 * A confirm dialog for buying or using a MarketItem. When it wakes, it fills the text, position
 * and currency display according to its MessageConfirmType. Enter starts the item's Buy or Use
 * coroutine before closing. BUY and USE each have their own skip flag in LoginData: the toggle
 * sets it and cancelling clears it.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessageConfirm : MessageNormal {
    private const int POSITION_BUY_NAME = 102;
    private const int POSITION_USE_NAME = 102;


    [HeavyDutyInspector.Comment("登入確認提示\n", HeavyDutyInspector.CommentType.Info)]
    public Text UIwarm;//資訊欄位
    [HeavyDutyInspector.Comment("貨幣 (0 元寶 1 銀幣)", HeavyDutyInspector.CommentType.Info)]
    public Image UICurrency;//貨幣
    public Image[] CurrencySource;
    [HeavyDutyInspector.Comment("貨幣數量", HeavyDutyInspector.CommentType.Info)]
    public Text UICurrencyNum;//貨幣數量
    [HeavyDutyInspector.Comment("貨幣Name", HeavyDutyInspector.CommentType.Info)]
    public Text UICurrencyName;//貨幣Name
    protected MarketItem _itemObj;//商品
    protected MessageConfirmType _type;//類型

    #region 覆寫基本方法

    protected override void AwakeMessage() {
        base.AwakeMessage();
        // The cast requires Data to be a MessageConfirmData, and both the BUY and the USE paths
        // read ItemObj.Info.
        MessageConfirmData info = (MessageConfirmData)this.Data;
        this._type = info.ConfirmType;
        _itemObj = info.ItemObj;
        if (this._type == MessageConfirmType.BUY) {
            //確認購買
            Content.text = string.Format(Common.Settings.PBSettingsV3.Store.StringStore[2005].Msg
                , _itemObj.Info.Name);
            Content.transform.localPosition = new Vector3(0, POSITION_BUY_NAME, 0);
            UIwarm.text = Common.Settings.PBSettingsV3.Store.StringStore[2008].Msg;
            //貨幣
            UICurrencyNum.text = _itemObj.GetCurrencyNum().ToString();
            // Only GOLD and MONEY choose an icon and a name; any other currency keeps the
            // inspector-assigned UICurrency and leaves the name label unchanged.
            switch (_itemObj.Info.Currency) {
                case ResourceItemType.GOLD://元寶 0
                    // Index 0 serves GOLD and index 1 serves MONEY, as the inspector note states,
                    // and the display names come from Basic entries 1 and 2 respectively.
                    UICurrency = CurrencySource[0];
                    UICurrencyName.text = Common.Settings.PBSettingsV3.Basic[1].CnName;
                    break;
                case ResourceItemType.MONEY://銀幣 1
                    UICurrency = CurrencySource[1];
                    UICurrencyName.text = Common.Settings.PBSettingsV3.Basic[2].CnName;
                    break;
            }
            UICurrency.gameObject.SetActive(true);
            UICurrencyNum.gameObject.SetActive(true);
        } else if (this._type == MessageConfirmType.USE) {
            //確認使用
            this.UICurrencyNum.text = string.Empty;
            this.UICurrencyName.text = string.Empty;
            this.Content.text = Common.Settings.PBSettingsV3.Store.StringStore[2007].Msg.ExCombineString(this._itemObj.Info.Name);
            this.Content.transform.localPosition = new Vector3(0, POSITION_USE_NAME, 0);
            this.UIwarm.text = Common.Settings.PBSettingsV3.Store.StringStore[2008].Msg;
            //是否使用貨幣欄位
            UICurrency.gameObject.SetActive(false);
            UICurrencyNum.gameObject.SetActive(false);
        }
    }

    #endregion


    //二次確認的跳過Toggle
    public virtual void OnSkipConfirm(Toggle toggle) {
        // Only BUY and USE write a flag; any other type leaves both flags as they were.
        switch (this._type) {
            case MessageConfirmType.BUY://購買
                Common.Data.PBDatas.LoginData.IsSkipConfirm = toggle.isOn;
                break;
            case MessageConfirmType.USE://使用
                Common.Data.PBDatas.LoginData.IsSkipUseConfirm = toggle.isOn;
                break;
        }
    }

    #region 按鈕事件
    /// <summary>
    /// The item's coroutine is started through CoroutineV2 before base.OnEnter runs, so it is not
    /// started on this dialog's own component.
    /// </summary>
    public override void OnEnter() {
        switch (this._type) {
            case MessageConfirmType.BUY://購買
                CoroutineV2.StartCoroutine(this._itemObj.Buy());
                break;
            case MessageConfirmType.USE://使用
                CoroutineV2.StartCoroutine(this._itemObj.Use());
                break;
        }
        base.OnEnter();
    }
    /// <summary>
    /// Resets this type's skip flag, so the next BUY or USE of this kind asks again.
    /// </summary>
    public override void OnCancel() {
        switch (this._type) {
            case MessageConfirmType.BUY://購買
                Common.Data.PBDatas.LoginData.IsSkipConfirm = false;
                break;
            case MessageConfirmType.USE://使用
                Common.Data.PBDatas.LoginData.IsSkipUseConfirm = false;
                break;
        }
        base.OnCancel();
    }
    #endregion
}
