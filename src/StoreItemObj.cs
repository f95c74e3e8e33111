/*
 * Displays one store entry for a StoreItem. InitialUIInfo fills the image, name, description,
 * currency icon, price and stock state from _info. SetItemState then chooses between the owned
 * layout (use button) and the unlimited, in-stock or sold-out layouts. The price depends on how
 * many units remain, through GetCurrencyNum. Buy and Use run MainControl's coroutines and refresh
 * the entry with ResetUI when they finish.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Assets.Common.Scripts.Datas.UIData;

public class StoreItemObj : StructUI<StoreItem> {
    [HeavyDutyInspector.Comment("道具圖式", HeavyDutyInspector.CommentType.Info)]
    public RawImage UIImage;
    [HeavyDutyInspector.Comment("道具名稱", HeavyDutyInspector.CommentType.Info)]
    public Text UIName;
    [HeavyDutyInspector.Comment("道具說明", HeavyDutyInspector.CommentType.Info)]
    public Text UIDescription;
    [HeavyDutyInspector.Comment("貨幣 (0 元寶 1 銀幣)", HeavyDutyInspector.CommentType.Info)]
    public Image UICurrency;
    public Sprite[] CurrencySource;
    [HeavyDutyInspector.Comment("道具價格", HeavyDutyInspector.CommentType.Info)]
    public Text UIPrice;
    [HeavyDutyInspector.Comment("提示", HeavyDutyInspector.CommentType.Info)]
    public Text UIPrompt;
    [HeavyDutyInspector.Comment("賣完", HeavyDutyInspector.CommentType.Info)]
    public Text UISoldOut;
    [HeavyDutyInspector.Comment("使用鈕", HeavyDutyInspector.CommentType.Info)]
    public Button UIUseBtn;
    [HeavyDutyInspector.Comment("購買鈕", HeavyDutyInspector.CommentType.Info)]
    public SpendResourceButton UIBuyBtn;



    #region Override

    protected override void InitialUIInfo() {
        //道具圖片
        CoroutineV2.StartCoroutine(RequestTexture(UIImage, _info.Path));
        //名稱
        SetTextContent(UIName, _info.Name);
        //說明
        SetTextContent(UIDescription, _info.Description);
        //貨幣
        SetImageSprite(UICurrency, CurrencySource[(int)_info.Currency - 1]);
        //價格列
        SetBtnCurrency();
        //庫存
        SetItemState();
    }

    #endregion

    //設定貨幣
    private void SetBtnCurrency() {
        switch (_info.Currency) {
            case ResourceItemType.GOLD://元寶
                // Gives the buy button its cost type; a currency other than GOLD or MONEY leaves
                // the button's type unchanged.
                UIBuyBtn.SetType(UpdateUserData.Event.UpdateUserDataType.GOLD, 0);
                break;
            case ResourceItemType.MONEY://銀幣
                UIBuyBtn.SetType(UpdateUserData.Event.UpdateUserDataType.MONEY, 0);
                break;
        }
        UIPrice.text = GetCurrencyNum().ToString();
    }
    //取得價格
    public int GetCurrencyNum() {
        // Count -1 marks unlimited stock, which always uses the first-unit price.
        if (_info.Count == -1) {
            return _info.Price(1);
        } else {
            // The price tier is the number of the next unit bought. With Count 10, Inventory 10
            // gives tier 1 and Inventory 3 gives tier 8. Inventory 0 would give 11, which is
            // clamped to 10.
            int num = (_info.Count - _info.Inventory) + 1;
            if (num > _info.Count) {
                num = _info.Count;
            }
            return _info.Price(num);
        }
    }

    //設定庫存
    public void SetItemState() {
        // A positive Mount takes precedence over stock: the row shows the use button and hides all
        // price elements.
        if (_info.Mount > 0) {
            //此道具已擁有
            SetTextContent(UIPrompt, Common.Settings.PBSettingsV3.Store.StringStore[2004].Msg +
                _info.Mount.ToString());
            ClearObj(UISoldOut);

            UIUseBtn.gameObject.SetActive(true);
            UIBuyBtn.gameObject.SetActive(false);
            UIPrice.text = string.Empty;
            UICurrency.gameObject.SetActive(false);
            UIBuyBtn.UICost.gameObject.SetActive(false);
        } else {
            if (_info.Count == -1) {
                //無限量
                SetTextContent(UIPrompt,
                    Common.Settings.PBSettingsV3.Store.StringStore[2003].Msg +
                    Common.Settings.PBSettingsV3.Store.StringStore[2002].Msg);
                ClearObj(UISoldOut);

                UIUseBtn.gameObject.SetActive(false);
                UIBuyBtn.gameObject.SetActive(true);
                UIBuyBtn.interactable = true;
            } else if (_info.Inventory > 0) {
                //有庫存
                SetTextContent(UIPrompt,
                    Common.Settings.PBSettingsV3.Store.StringStore[2003].Msg +
                    _info.Inventory.ToString());
                ClearObj(UISoldOut);

                UIUseBtn.gameObject.SetActive(false);
                UIBuyBtn.gameObject.SetActive(true);
                UIBuyBtn.interactable = true;
            } else {
                //賣完
                ClearObj(UIPrompt);
                ShowObj(UISoldOut);

                // A sold-out item keeps the buy button visible but not interactable, while an
                // owned item hides the button entirely.
                UIUseBtn.gameObject.SetActive(false);
                UIBuyBtn.gameObject.SetActive(true);
                UIBuyBtn.interactable = false;
            }

            // Every non-owned layout shows the currency icon and cost again, which undoes the
            // owned layout when the row is reused.
            UICurrency.gameObject.SetActive(true);
            UIBuyBtn.UICost.gameObject.SetActive(true);
        }
    }
    //上限確認 return 上限
    public bool IsOverMaxCheck(MessageConfirmType type) {
        return false;
    }



    #region 按鈕事件
    //購買道具
    public void OnBuy() {
        if (_info.CheckOverflow()) return;
        if (IsOverMaxCheck(MessageConfirmType.BUY)) return;
    }
    //使用道具
    public void OnUse() {
        if (IsOverMaxCheck(MessageConfirmType.USE)) return;
    }
    #endregion



    #region 購買 / 使用道具
    //購買道具
    public IEnumerator Buy() {
        // ResetUI runs only after BuyItem finishes, so the row shows the updated stock or owned
        // count.
        yield return CoroutineV2.StartCoroutine(MainControl.Instance.BuyItem(_info));
        ResetUI(_info);
    }
    //使用道具
    public IEnumerator Use() {
        // As with Buy, the row is refreshed only once UseItem has completed.
        yield return CoroutineV2.StartCoroutine(MainControl.Instance.UseItem(_info));
        ResetUI(_info);
    }
    #endregion

}
