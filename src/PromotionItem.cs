/*
 * Draws a single promotion card and buys it through RID104. OnUpdate with null shows the empty
 * mask with a disabled, zero-cost button. With a promotion it fills the cost button, the up/down
 * time range, the banner, the currency icon and the player's holdings of that currency.
 * BuyPromotion reports failures by status. On success it applies the paid and received resources,
 * decrements the promotion's Limit in the shared MarketUIData, and redraws the card from
 * ProStruct.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using Common.Resource;
using Common.Settings;
using Engine;
using Engine.Net;
using Engine.Resource;
using Engine.Utility;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

#endregion

public class PromotionItem : MonoBehaviour
{
    [Comment("道具圖式")] public RawImage UIImage;

    [Comment("TIME")] public Text UITime;

    [Comment("道具說明")] public Text UIDescription;

    [Comment("購買鈕")] public SpendResourceButton UIBuyBtn;

    [Comment("spend Icon")] public RawImage Icon;

    [Comment("右上角擁有的 Token Icon")] public RawImage TokenIcon;

    [Comment("右上角擁有的 Token 數量")] public Text TokenAmount;

    [Comment("右上角擁有的 Token 名稱")] public Text TokenName;

    [Comment("empty mask")] public GameObject Mask;

    [Comment("empty mask Txt")] public Text MaskTxt;

    private PromotionStruct ProStruct;

    private bool _buying;

    public void OnUpdate(PromotionStruct proStruct = null)
    {
        // The struct is kept so that OnBuy and BuyPromotion know which promotion to buy. A null
        // value makes OnBuy do nothing.
        ProStruct = proStruct;
        Mask.SetActive(proStruct == null);
        if (proStruct == null)
        {
            MaskTxt.text = PBSettingsV3.Store.StringStore[2009].Msg;
            UIBuyBtn.SetCost(0);
            UIBuyBtn.interactable = false;
            UITime.text = string.Empty;
            UIDescription.text = string.Empty;
            this.UIImage.gameObject.SetActive(false);
        }
        else
        {
            UIBuyBtn.SetType(SpendResourceButton.ResourceTypeToUpdataDataEvent((ResourceItemType) proStruct.CurrencyId),
                             proStruct.SubCurrency);
            UIBuyBtn.SetCost(proStruct.Price);
            // Limit is the number of purchases left. At 0 the button is shown but cannot be
            // pressed.
            if (proStruct.Limit == 0)
            {
                UIBuyBtn.interactable = false;
            }
            else
            {
                UIBuyBtn.interactable = true;
            }
            UIDescription.text = proStruct.Description;

            string tempTime = PBSettingsV3.Store.Promotion[proStruct.Id].UpTime;
            DateTime time;
            // A time that fails to parse keeps the default DateTime, so it is shown as 01/01 00:00
            // rather than causing an error.
            DateTime.TryParseExact(tempTime, "yyyyMMddHHmmss", null, 0, out time);
            string upTime = time.ToString("MM/dd HH:mm");
            tempTime = PBSettingsV3.Store.Promotion[proStruct.Id].DownTime;
            DateTime.TryParseExact(tempTime, "yyyyMMddHHmmss", null, 0, out time);
            string downTime = time.ToString("MM/dd HH:mm");

            UITime.text = string.Format(PBSettingsV3.Store.StringStore[2016].Msg, upTime, downTime);

            UIImage.ExSetTextureFromBundle("images/Banner/{1}".ExCombineString(proStruct.PicPath), 1,
                                           Engine.Datas.StorageType.WeakSave, null);

            PBResource.SetResourceImg(Icon, (ResourceItemType) proStruct.CurrencyId, proStruct.SubCurrency);
            // The token icon copies the currency texture that SetResourceImg has just set, so this
            // order must stay.
            TokenIcon.texture = Icon.texture;
            TokenAmount.text =
                Common.Data.PBDatas.UserData.GetUserResourceNumByType((ResourceItemType)proStruct.CurrencyId, proStruct.SubCurrency)
                    .ToString();
            // FRIEND_STONE names come from the Token table keyed by SubCurrency. Every other
            // currency is named from the Basic table keyed by CurrencyId.
            TokenName.text = proStruct.CurrencyId != (int)ResourceItemType.FRIEND_STONE ? PBSettingsV3.Basic[proStruct.CurrencyId].CnName : PBSettingsV3.Token[proStruct.SubCurrency].Name;
        }
    }

    public void OnBuy()
    {
        if (ProStruct == null)
            return;

        CoroutineV2.StartCoroutine(BuyPromotion());
    }

    public IEnumerator BuyPromotion()
    {
        RID104Request req = new RID104Request(ProStruct.Id);
        yield return NetManager.Send(req);
        if (req.Status != 0)
        {
            // Status 15 lists the disabled item IDs and shows one message per ID, naming each item
            // from the promotion's configuration.
            if (req.Status == 15)
            {
                // Forcing IsArray makes the loop go over the entries of "disable".
                req.Result["disable"].IsArray = true;
                foreach (KeyValuePair<string, Json> pair in req.Result["disable"])
                {
                    int id = (int) pair.Value;
                    MainControl.ShowNetErrorMsg(string.Format(PBSettingsV3.Store.StringStore[2010].Msg,
                                                              PBSettingsV3.Store.Promotion[ProStruct.Id].ItemName(id)));
                }
            }
            else if (req.Status == 14)
            {
                // Status 14 means the player lacks the promotion's currency, and the message is
                // chosen by currency and sub-currency.
                CommonMessage.NotEnoughByType((ResourceItemType)ProStruct.CurrencyId, ProStruct.SubCurrency);
            }
            else if (PBSettingsV3.Store.StringStore[2011 + req.Status - 11] != null)
            {
                MainControl.ShowNetErrorMsg(PBSettingsV3.Store.StringStore[2011 + req.Status - 11].Msg);
            }
            else
            {
                DebugEx.Log(new object[]
                {
                    "rid 104 error. status = " + req.Status
                });
            }
            yield break;
        }

        if (req.Result == null)
        {
            yield break;
        }


        if (req.Result["pay"] != null)
        {
            // The paid amount from "pay" is applied first, then the received items from "get".
            ResourceManager.AddResourceItemsFromServer(req.Result["pay"]);
        }
        if (req.Result["get"] != null)
        {
            IResourceItem[] items = ResourceManager.GetResoureItemsFromServer(req.Result["get"]);
            List<IResourceItem> addResourceList = new List<IResourceItem>();
            for (int i = 0; i < items.Length; i++)
            {
                // Received StoreItem entries are not added as resources, but the tip below still
                // lists every received item, including those.
                if (items[i].GetType() != typeof (StoreItem))
                {
                    addResourceList.Add(items[i]);
                }
            }
            if (addResourceList.Count != 0)
            {
                ResourceManager.ExAddResourceItems(addResourceList.ToArray());
            }
            TipManager.ShowIResourceItemsTip(items);
        }
        var mar = (Assets.Common.Scripts.Datas.UIData.MarketUIData) Common.Data.PBDatas.UIDatas.UI(SID.MarketController);
        // The shared promotion entry loses one purchase. OnUpdate then redraws from ProStruct, and
        // the button is disabled once Limit reads 0.
        mar.GetStructById(ProStruct.Id).Limit--;
        _buying = false;

        OnUpdate(ProStruct);
    }
}
