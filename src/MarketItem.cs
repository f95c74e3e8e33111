/*
 * Draws one store row for a StoreItem and runs its buy and use actions. Once ResetUI supplies the
 * item, InitialUIInfo fills the text and icon, sets the buy button's currency and cost, and picks
 * the visible state from the item's mount, count and inventory. OnBuy and OnUse show a
 * confirmation message that carries this item, unless the login data says to skip confirmation, in
 * which case they start Buy or Use directly. Buy and Use each wait for the MainControl request and
 * then call ResetUI with the same info, so the row redraws from the updated data.
 */
#region

using System.Collections;
using Common.Resource;
using Common.Settings;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

#endregion

public class MarketItem : StructUI<StoreItem>
{
    [Comment("道具")] public GameObject ItemContainer;

    [Comment("道具名稱")] public Text UIName;

    [Comment("道具說明")] public Text UIDescription;

    [Comment("提示 ")] public Text UIPrompt;

    [Comment("使用鈕")] public Button UIUseBtn;

    [Comment("購買鈕")] public SpendResourceButton UIBuyBtn;

    [Comment("spend Icon")] public RawImage Icon;

    [Comment("spend Icon")] public GameObject SoldOutMask;

    protected override void InitialUIInfo()
    {
        SetTextContent(UIName, _info.Name);
        SetTextContent(UIDescription, _info.Description);
        // The icon is built from the consumable resource that has this item's Id, and its quantity
        // label is hidden because the row shows stock in UIPrompt instead.
        IResourceItem resourceItem = PBResource.GetResoureItemFromPackage(ResourceItemType.CONSUME, 0, Info.Id);
        GameObject iconObj = resourceItem.AddIconObj(ItemContainer);
        iconObj.GetComponent<CommonItemIcon>().UINumber.gameObject.SetActive(false);
        SetCurrency();
        SetItemState();
    }

    private void SetCurrency()
    {
        // Only GOLD, MONEY and FRIEND_STONE change the button's type. Any other currency keeps the
        // button's previous type, but the cost and icon are still updated.
        if (_info.Currency == ResourceItemType.GOLD)
        {
            UIBuyBtn.SetType(UpdateUserData.Event.UpdateUserDataType.GOLD);
        }
        else if (_info.Currency == ResourceItemType.MONEY)
        {
            UIBuyBtn.SetType(UpdateUserData.Event.UpdateUserDataType.MONEY);
        }
        else if (_info.Currency == ResourceItemType.FRIEND_STONE)
        {
            UIBuyBtn.SetType(UpdateUserData.Event.UpdateUserDataType.FRIEND_STONE);
        }
        UIBuyBtn.SetCost(GetCurrencyNum());
        UpdateSpendBtnIcon();
    }

    /// <summary>
    /// A Count of -1 means unlimited, and the price is then Price(1). Otherwise the argument is
    /// Count - Inventory + 1, capped at Count. For example, Count 5 and Inventory 3 give 3, and
    /// Count 5 and Inventory 0 give 6, which is capped to 5.
    /// </summary>
    public int GetCurrencyNum()
    {
        if (_info.Count == -1)
            return _info.Price(1);

        int num = _info.Count - _info.Inventory + 1;
        if (num > _info.Count)
            num = _info.Count;

        return _info.Price(num);
    }

    public void SetItemState()
    {
        bool soldOutMask = false;
        // An item with a positive Mount shows the use button and the mounted amount. The buy
        // button is hidden with a zero cost, and SoldOutMask is left as it was.
        if (_info.Mount > 0)
        {
            SetTextContent(UIPrompt, PBSettingsV3.Store.StringStore[2004].Msg + _info.Mount);
            UIUseBtn.gameObject.SetActive(true);
            UIBuyBtn.gameObject.SetActive(false);
            UIBuyBtn.SetCost(0);
            UIBuyBtn.UICost.gameObject.SetActive(false);
        }
        else
        {
            // Otherwise there are three cases: unlimited (Count -1), in stock (Inventory above 0),
            // or sold out. Sold out keeps the buy button visible but disabled, and turns on the
            // mask.
            if (_info.Count == -1)
            {
                SetTextContent(UIPrompt, PBSettingsV3.Store.StringStore[2002].Msg); //无限制
                UIUseBtn.gameObject.SetActive(false);
                UIBuyBtn.gameObject.SetActive(true);
                UIBuyBtn.interactable = true;
            }
            else if (_info.Inventory > 0)
            {
                SetTextContent(UIPrompt, PBSettingsV3.Store.StringStore[2003].Msg + _info.Inventory); //道具库存量
                UIUseBtn.gameObject.SetActive(false);
                UIBuyBtn.gameObject.SetActive(true);
                UIBuyBtn.interactable = true;
            }
            else
            {
                SetTextContent(UIPrompt, PBSettingsV3.Store.StringStore[2006].Msg);
                UIUseBtn.gameObject.SetActive(false);
                UIBuyBtn.gameObject.SetActive(true);
                UIBuyBtn.interactable = false;
                soldOutMask = true;
            }

            UIBuyBtn.UICost.gameObject.SetActive(true);
            SoldOutMask.SetActive(soldOutMask);
        }
    }

    public bool IsOverMaxCheck(MessageConfirmType type)
    {
        return false;
    }

    public void OnBuy()
    {
        // Stops at once when the item reports overflow, so neither a confirmation nor a purchase
        // is started.
        if (_info.CheckOverflow())
        {
            return;
        }

        if (!IsOverMaxCheck(MessageConfirmType.BUY))
        {
            if (!Common.Data.PBDatas.LoginData.IsSkipConfirm)
            {
                Engine.Message.MessageManager.AddMessage(MainControl.NowCanvas,
                                                         new MessageConfirmData(MessageConfirmType.BUY, this));
            }
            else
            {
                CoroutineV2.StartCoroutine(Buy());
            }
        }
    }

    public void OnUse()
    {
        if (!IsOverMaxCheck(MessageConfirmType.USE))
        {
            if (!Common.Data.PBDatas.LoginData.IsSkipUseConfirm)
            {
                Engine.Message.MessageManager.AddMessage(MainControl.NowCanvas,
                                                         new MessageConfirmData(MessageConfirmType.USE, this));
            }
            else
            {
                CoroutineV2.StartCoroutine(Use());
            }
        }
    }

    public IEnumerator Buy()
    {
        // ResetUI runs only after the purchase coroutine has finished, so the redraw sees the
        // state that the purchase left.
        yield return CoroutineV2.StartCoroutine(MainControl.Instance.BuyItem(_info));
        ResetUI(_info);
    }

    public IEnumerator Use()
    {
        yield return CoroutineV2.StartCoroutine(MainControl.Instance.UseItem(_info));
        ResetUI(_info);
    }

    public void SetHide()
    {
        // Clear runs before the slot is hidden, so an empty slot on a partial page drops the item
        // it showed before.
        Clear();
        gameObject.SetActive(false);
    }

    private void UpdateSpendBtnIcon()
    {
        // Icon may be unset on a prefab, so the currency image is updated only when it is
        // assigned.
        if (Icon != null)
        {
            PBResource.SetResourceImg(Icon, _info.Currency);
        }
    }
}
