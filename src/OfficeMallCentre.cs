/*
 * Shows the office mall's product slots from the controller's shared product list and handles
 * resetting that list. Show marks the mall as the current page, activates the panel and fills the
 * slots. A reset with no internal points opens the market to add them. Otherwise it sends RID222,
 * stores the new list, applies the returned pay items and refills the slots.
 */
using UnityEngine;
using System.Collections;
using Engine.Net;
using Engine.Datas;
using Engine.Resource;
using System.Collections.Generic;
using Assets.Common.Scripts.Datas.UIData;
using Common.Data;
using Common.Resource;
using Engine.Utility;
using Common.Settings;
using HeavyDutyInspector;
/// <summary>
/// *父物件控制全部子物件的顯示狀態
/// </summary>

public class OfficeMallCentre : MonoBehaviour
{
    [Comment("官廳控制器", CommentType.Info)]
    public OfficeController _officeController;
    [Comment("物品欄位 共三個", CommentType.Info)]
    public OfficeProductItem[] _officeProductItem;

    void InitialProduct()
    {
        // Every slot is hidden first, so with two products slots 0 and 1 are filled and slot 2
        // stays hidden; more products than slots would overrun the array.
        _officeProductItem.ForEach(x => x.Hide());
        for (int i = 0; i < AllProduct.Count; i++)
        {
            _officeProductItem[i].SetItem(AllProduct[i]);
        }
    }
    //點擊官廳內購買的商品才會動作
    public void OnSendClickOfficeMallItemMessage(object[] param)
    {
        DebugEx.Log("收到購買訊息 :");
    }
    //進入官廳後才有商品列表
    List<OfficeMallItamStruct> AllProduct
    {
        get { return _officeController.OfficeData.MallData.ProductList; }
    }
    public void ResetProduct()
    {
        // Zero or negative internal points open the market instead of sending a request.
        if (PBDatas.UserData.Internal <= 0)
        {
            SimpleMarket.Create(StoreType.ADD_INTERNAL, ResourceItemType.NONE);
        }
        else
        {
            CoroutineV2.StartCoroutine(GetResetInfo());
        }

    }
    public void Show()
    {
        _officeController.OfficeData.SetCurrPage(TurntablePageType.MALL);
        gameObject.SetActive(true);
        InitialProduct();
    }
    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public IEnumerator GetResetInfo()
    {
        DebugEx.Log("SendRID222 : 官廳 重置產包");
        RID222Request req = new RID222Request();
        yield return NetManager.Send(req);
        if (req.IsResultCorrect())
        {
            if (req.Status == 0)
            {
                // 在req.Status == 0的狀況下，取得成功資訊，並記錄
                _officeController.OfficeData.MallData.SetAllProductData(req.Result["item"]);
                // The pay part of the reply is applied to the player's resources before the slots
                // are redrawn.
                ResourceManager.AddResourceItemsFromServer(req.Result["pay"]);
                InitialProduct();
            }
            else if (req.Status == 11)
            {
                // 重置金額不足
                CommonMessage.createOkUI(PBSettingsV3.OfficePoint.StringOfficePoint[245].Msg);
            }
            else
            {
                DebugEx.LogWarning("rid222 err");
            }
        }
    }
}
