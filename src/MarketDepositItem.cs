/*
 * Fills one product row from an InAppPurchaseData and sends the buy request up the hierarchy.
 * SetData takes price, title, amount, bonus and activity labels from the gold or package table row
 * for the product's ID. It enables the buy button unless the status is DISABLE and picks the icon.
 * OnSendPurchase first asks for confirmation on BOUGHT_TIP products whose confirm string exists.
 * It then sends OnSendPurchaseMessage with the product id to a parent such as the deposit stage or
 * the small market. OnShowInfo opens the package description.
 */
using Assets.Common.Scripts.Datas.UIData;
using Common.Settings;
using Engine.Net;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;
using Engine.Message;

/// <summary>
/// ：Market / 儲值介面(IAP=InAppPurchase)
/// </summary>
public class MarketDepositItem : MonoBehaviour
{
    #region Comment

    /// <summary>
    /// 標題
    /// </summary>
    [Comment("標題", CommentType.Info)]
    public Text TxTitle;

    /// <summary>
    /// 花費
    /// </summary>
    [Comment("花費", CommentType.Info)]
    public Text TxCost;

    /// <summary>
    /// 多少顆
    /// </summary>
    [Comment("多少顆", CommentType.Info)]
    public GameObject ObjAmount;

    /// <summary>
    /// Bonus購區
    /// </summary>
    [Comment("Bonus圖層", CommentType.Info)]
    public GameObject ObjBonus;

    /// <summary>
    /// Bonus購區
    /// </summary>
    [Comment("Bonus", CommentType.Info)]
    public Text TxBonus;

    /// <summary>
    /// Iap Icon
    /// </summary>
    [Comment("顯示Icon", CommentType.Info)]
    public Image ImgIcon;

    /// <summary>
    /// Iap Icon組，由小到大
    /// </summary>
    [Comment("Icon組，由小到大", CommentType.Info)]
    public Sprite[] SpIcon;

    /// <summary>
    /// 介紹按鈕
    /// </summary>
    [Comment("放大鏡按鈕", CommentType.Info)]
    public GameObject ObjInfo;

    /// <summary>
    /// 儲值活動字
    /// </summary>
    [Comment("儲值活動字", CommentType.Info)]
    public Text[] TxIAPActivity;

    /// <summary>
    /// 禮包活動字
    /// </summary>
    [Comment("禮包活動字", CommentType.Info)]
    public Text TxPackageActivity;

    /// <summary>
    /// 購買按鈕
    /// </summary>
    [Comment("購買按鈕", CommentType.Info)]
    public ButtonEx2 BtnPurchase;

    #endregion Comment

    #region 變數

    private InAppPurchaseData _data;

    private string _productId = string.Empty;

    #endregion 變數

    /// <summary>
    /// 設定資料
    /// </summary>
    /// <param name="data"></param>
    public void SetData(InAppPurchaseData data)
    {
        _data = data;
        // The product id is kept separately so the purchase message can carry it later.
        _productId = data.ProductData.Id;
        if (data.IAPType == InAppPurchaseType.GOLD)
        {
            TxCost.text = string.Format(PBSettingsV3.IAP.String[2].Msg, PBSettingsV3.IAP[data.ID].Price);
            ObjAmount.SetActive(true);
            ObjAmount.GetComponentInChildren<Text>().text = string.Format(PBSettingsV3.IAP.String[1].Msg, data.GoldAmount);
            ObjInfo.SetActive(false);
            TxTitle.text = data.ProductData.Name;

            // A bonus of 0 hides the bonus area. Any other value is shown and turns on every IAP
            // activity label.
            if (data.Bonus != 0)
            {
                ObjBonus.SetActive(true);
                TxBonus.text = data.Bonus.ToString();
                foreach (var activity in TxIAPActivity)
                {
                    activity.gameObject.SetActive(true);
                }
            }
            else
            {
                ObjBonus.SetActive(false);
            }
            TxPackageActivity.gameObject.SetActive(false);
        }
        else if (data.IAPType == InAppPurchaseType.PACKAGE)
        {
            ObjAmount.SetActive(false);
            TxCost.text = string.Format(PBSettingsV3.IAP.String[2].Msg, PBSettingsV3.IAP.Package[data.ID].Price);
            // For packages, the info button is shown only when not in the submit version.
            ObjInfo.SetActive(LoginController.IsSubmitVersion ? false : true);
            TxTitle.text = PBSettingsV3.IAP.Package[data.ID].Name;

            //包含BonusText的時候並且要顯示某種包含禮包特別的字
            int bonusStringId = PBSettingsV3.IAP.Package[data.ID].Tip;
            // A positive Tip is a string id. It hides the IAP activity labels and shows that
            // string as the package activity text in the bonus area.
            if (bonusStringId > 0)
            {
                foreach(var activity in TxIAPActivity)
                {
                    activity.gameObject.SetActive(false);
                }
                TxPackageActivity.gameObject.SetActive(true);
                ObjBonus.SetActive(true);
                TxPackageActivity.text = PBSettingsV3.IAP.String[bonusStringId].Msg;
            }
            else
            {
                ObjBonus.SetActive(false);
            }
        }
        // BOUGHT_TIP stays clickable; only DISABLE blocks the button.
        BtnPurchase.interactable = data.Status != InAppPurchaseData.IAPStatus.DISABLE;

        // IconId is 1-based, so 3 selects SpIcon[2]. A value of 0, or one past the array, leaves
        // the current sprite unchanged.
        if (data.IconId >=1 && data.IconId<=SpIcon.Length)
        {
            ImgIcon.sprite = SpIcon[data.IconId - 1];
        }
    }

    public void OnSendPurchase()
    {
        if (_data.Status == InAppPurchaseData.IAPStatus.BOUGHT_TIP)
        {
            // The confirm string id is read from the package table by this product's ID.
            int confirmStringId = PBSettingsV3.IAP.Package[_data.ID].ConfirmId;
            // If that row is missing from the string table, the purchase is sent at once, as for
            // other statuses.
            if(PBSettingsV3.IAP.String.ContainsRow(confirmStringId) == true)
            {
                MessageManager.AddMessage(GameObject.Find("Canvas"), MessageNormalMethod.CreateYesNo(PBSettingsV3.IAP.String[confirmStringId].Msg,
                    (object[] x) =>
                    {
                        // DontRequireReceiver keeps SendMessageUpwards from logging an error when
                        // no parent handles the message.
                        SendMessageUpwards("OnSendPurchaseMessage", new object[] { _productId }, SendMessageOptions.DontRequireReceiver);
                    }
                ));
            }
            else
            {
                SendMessageUpwards("OnSendPurchaseMessage", new object[] { _productId }, SendMessageOptions.DontRequireReceiver);
            }
            
        }
        else
        {
            SendMessageUpwards("OnSendPurchaseMessage", new object[] { _productId }, SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// 顯示情報
    /// </summary>
    public void OnShowInfo()
    {
        // Only packages show info; other types return without a message.
        if (_data.IAPType != InAppPurchaseType.PACKAGE)
        {
            return;
        }
        int descStringId = PBSettingsV3.IAP.Package[_data.ID].MsgId;
        // The package's MsgId selects the body text, and its Name becomes the title.
        MessageBarData data = new MessageBarData(PBSettingsV3.IAP.String[descStringId].Msg, null, null, false);
        data.TitleName = PBSettingsV3.IAP.Package[_data.ID].Name;
        MessageManager.AddMessage(GameObject.Find("Canvas"), data);
    }
}
