/*
 * Shows one exchange entry as a row: its name, cost, cost icon, card preview and a sold-out
 * marker. Clicks are passed to the callback given by the exchange page. The buy button is enabled
 * only when the player can pay the cost and the entry is in stock.
 */
using Common.Data;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Alliance shrine item.
/// </summary>
public class AllianceShrineItem : MonoBehaviour
{
    [Comment("物品位置", CommentType.Info)]
    public GameObject SellItemPos;

    [Comment("物品名稱", CommentType.Info)]
    public Text ItemName;

    [Comment("兌換按鈕", CommentType.Info)]
    public ButtonEx2 RecruitBtn;

    [Comment("兌換費用", CommentType.Info)]
    public Text RecruitFee;

    [Comment("資源數量圖片", CommentType.Info)]
    public RawImage ResourceImg;

    [Comment("售完", CommentType.Info)]
    public GameObject SoldOutObj;

    private AllianceShrineItemData _data;
    /// <summary>
    /// The owner's purchase handler, called with the entry's ItemId.
    /// </summary>
    private System.Action<int> _changeCallback;

    /// <summary>
    /// Set Item data
    /// </summary>
    public void SetItemData(AllianceShrineItemData data, System.Action<int> changeCallback)
    {
        _data = data;

        _changeCallback = changeCallback;

        ItemName.text = _data.Item.ResourceName;
        RecruitFee.text = _data.Cost.Count.ToString();

        // The icon is optional; rows without a ResourceImg skip it.
        if (ResourceImg != null)
            Common.Resource.PBResource.SetResourceImg(ResourceImg, _data.Cost.ResourceType);

        _data.Item.AddSmallCardObj(SellItemPos);

        bool enableBuy = (PBDatas.UserData.IsEnoughResource(_data.Cost) && _data.IsInStock);
        SoldOutObj.SetActive(!_data.IsInStock);
        RecruitBtn.interactable = enableBuy;
    }
    
    /// <summary>
    /// On Click Exchange
    /// </summary>
    public void OnClickExchange()
    {
        // Card rewards need a free card slot, so when the owned count has reached MaxCardSlot the
        // click shows the space message and the callback is not called.
        if(_data.Item.ResourceType == ResourceItemType.CARD)
        {
            if(PBDatas.PlayerData.GetPlayerNum >= PBDatas.UserData.MaxCardSlot)
            {
                CommonMessage.NotEnoughPacketSpace();
                return;
            }
        }

        _changeCallback(_data.ItemId);
    }
}
