/*
 * Displays one scroll row for an exchangeable hero. SetItem stores the struct and callback, shows
 * the ready marker or the common chip limit depending on Combination, and rebuilds the chip icon
 * with an owned-versus-required count. OnExchange checks card storage before opening the
 * HeroExchange popup with the same struct and callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using HeavyDutyInspector;

public class HeroExchangeItem : MonoBehaviour
{
    [Comment("共用拼圖使用上限Text", CommentType.Info)]
    public Text CommonChipTxt;
    [Comment("共用拼圖使用上限", CommentType.Info)]
    public GameObject CommonChipObj;
    [Comment("可以兌換Obj", CommentType.Info)]
    public GameObject ExchangeObj;
    [Comment("共用碎片的容器", CommentType.Info)]
    public GameObject ChipContainer;

    private Action ExchangeCallBack;


    private ExChangeStruct ItemStruct { get; set; }
    /// <summary> Wiki01 </summary>
    public void SetItem(ExChangeStruct itemStruct, Action exchangeCallBack)
    {
        ExchangeCallBack = exchangeCallBack;
        ItemStruct = itemStruct;
        var isExchange = itemStruct.Combination;
        ExchangeObj.SetActive(isExchange);
        CommonChipObj.SetActive(!isExchange); //可以兌換就不顯示，無法兌換就顯示
        ChipContainer.ExRemoveAllChildren();
        var chip = itemStruct.Chip.AddIconObj(ChipContainer);
        if (isExchange) {
            CommonChipTxt.text = string.Empty;
            // Combinable rows show a plain owned/max count, such as 12/16. Other rows wrap the
            // same two numbers in string 4322.
            chip.GetComponent<HeroChipIcon>().UINumber.text = itemStruct.OwnHeroChip.ToString() + "/" + itemStruct.Player.HeroChipMax.ToString();
        } else {
            CommonChipTxt.text = Common.Settings.PBSettingsV3.String[4318].Msg.ExCombineString(itemStruct.CommonChipBeUseLimit.ToString());
            chip.GetComponent<HeroChipIcon>().UINumber.text = Common.Settings.PBSettingsV3.String[4322].Msg.ExCombineString(itemStruct.OwnHeroChip.ToString(), itemStruct.Player.HeroChipMax.ToString());
        }
        chip.GetComponentInChildren<HeroChipIcon>().UINumObj.SetActive(true);
    }

    public void OnExchange()
    {
        // Refuses to open the popup once the owned cards reach MaxCardSlot.
        if (Common.Data.PBDatas.PlayerData.GetPlayerNum >= Common.Data.PBDatas.UserData.MaxCardSlot) {
            CommonMessage.NotEnoughPacketSpace();
            return;
        }
        HeroExchange.Create(ItemStruct, ExchangeCallBack);
    }


}
