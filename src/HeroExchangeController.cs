/*
 * Lists heroes whose chips can be exchanged, with one tab per star tier plus an other tab.
 * AwakeStage loads the exchange data, selects the first tab and calls UpdatePanel. UpdatePanel
 * re-sorts the current list into _SortList, sets the scroll's item count and shows the matching
 * common chip count. The scroll then asks SetPlayerInfo to bind each row, passing UpdatePanel on
 * as the row's exchange callback. Tab switches, the combinable-only toggle and the sort dialog all
 * end in a re-sort.
 */
using System.Linq;
using Assets.Common.Scripts.Datas.UIData;
using Assets.Common.Scripts.Stage;
using static Common.Data.PBDatas;
using Common.Players;
using Engine;
using Cyrevio;
using Cyrevio.UI;
using Common.Audio;
using Common.Resource;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;
using System;
using Engine.Utility;

public class HeroExchangeController : BaseUIStage
{
    [Comment("無限捲軸 ", CommentType.Info)]
    public ScrollRectV2 _ScrollRect;
    [Comment("可組合文字", CommentType.Info)]
    public Text toggleTxt;
    [Comment("filiter Title", CommentType.Info)]
    public Text sortTitleTxt;
    [Comment("ToggleItem", CommentType.Info)]
    public GameObject ToggleItem;
    [Comment("1:三星 2:四星 3:五星      9:其它", CommentType.Info)]
    public TabButton[] TabButtons;
    [Comment("共用碎片數量文字", CommentType.Info)]
    public Text CommonChipTxt;
    [Comment("共用碎片圖片", CommentType.Info)]
    public RawImage CommonImg;
    [Comment("共用碎片Obj", CommentType.Info)]
    public GameObject CommonObj;
    [Comment("無可兌換的英雄", CommentType.Info)]
    public Text NoneExchangeTipTxt;
    /// <summary>
    /// Heroes in display order. SetPlayerInfo indexes it by scroll row, so it must be rebuilt
    /// whenever CardList changes.
    /// </summary>
    private List<PlayerBase> _SortList;

    private ExchangePageType CurrentPage { get; set; }
    private bool IsOnFlag { get; set; }
    private List<ExChangeStruct> MenuData
    {
        get { return ExchangeData.CardListByType(CurrentPage); }
    }

    public override SID NowSID
    {
        get { return SID.HeroExchangeController; }
    }

    public override void AwakeStage()
    {
        if (Engine.Net.NetManager.IsConnectToServer()) {
            GuideBook.GuideBookPointerData pointerData = new GuideBook.GuideBookPointerData(GuideBook.MainPageType.CITY, GuideBook.SubPageType.HeroExchange, 1);
            GuideOperatePanel.ChcekCreateOperate(MainControl.NowCanvas, GuideBook.SubPageType.HeroExchange);
            UITitle.CreateTitle(gameObject, Common.Settings.PBSettingsV3.String[4317].Msg, OnReturn, pointerData);
        }
        ExchangeData.InitialCardList();
        PBAudio.Play(AudioID.BG_City);
        // Only the first tab is marked on, matching the THREE page set below.
        TabButtons.ForEach(c => c.IsOnWithoutDispatchEvent = false);
        TabButtons[0].IsOnWithoutDispatchEvent = true;
        CurrentPage = ExchangePageType.THREE;
        UpdatePanel();
    }
    public void Clear()
    {
        _ScrollRect.itemCount = 0;
    }
    private void UpdatePanel()
    {
        SortList();
        CommonObj.SetActive(CurrentPage != ExchangePageType.OTHER);
        if (CurrentPage == ExchangePageType.OTHER) {
            // The other tab hides the common chip object but still writes the count for value 3.
            CommonChipTxt.text = UserData.GetCommonChipItemNum(3).ToString();
        } else {
            // The page value plus 2 gives the common chip star; for example, a tab named Button2
            // yields 4.
            var type = (int)CurrentPage + 2; //轉型
            CommonChipTxt.text = UserData.GetCommonChipItemNum(type).ToString();
            var path = string.Format("images/items/item_{0}_{1}.png", 33,
                Common.Settings.PBSettingsV3.CommonChip[type].IconId);

                RawImageExtension.ExSetTexture(CommonImg, path, 1, Engine.Datas.StorageType.WeakSave);
            
        }
    }
    /// <summary> 卡列參數 </summary>
    public List<ExChangeStruct> CardList
    {
        get
        {
            // With the toggle on, only combinable entries are kept; with it off, any entry with at
            // least one owned hero chip is kept. Each read builds a new list.
            if (IsOnFlag) {
                return MenuData.Where(c => c.Combination).ToList();
            }
            return MenuData.Where(c => c.OwnHeroChip > 0).ToList();
        }
    }


    /// <summary> 設置Scroll 資料 wiki13 </summary>
    public void SetPlayerInfo(int index, GameObject item)
    {
        if (_SortList == null) { return; }
        var hero = _SortList[index];
        // Row data is found by matching CardId against a freshly filtered CardList.
        var para = CardList.FirstOrDefault(c => c.Player.CardId == hero.CardId);
        item.GetComponent<HeroExchangeItem>().SetItem(para, UpdatePanel);
    }


    /// <summary> 將組合英雄篩選出來 </summary>
    public void OnToggleConfirm(bool isOn)
    {
        IsOnFlag = isOn;
        UpdatePanel();
    }

    /// <summary> 將英雄清單排序 UI wiki13 </summary>
    private void SortList()
    {
        var heroList = new List<PlayerBase>();
        CardList.ForEach(c => heroList.Add(c.Player));
        _SortList = SortCardMethod.GetFilterListByBase(heroList, Sort);
        var num = _SortList.Count;
        // An empty result clears the scroll and shows string 4326.
        _ScrollRect.itemCount = num;
        sortTitleTxt.text = Common.Settings.PBSettingsV3.String[1533].Msg;
         NoneExchangeTipTxt.text = num != 0 ? string.Empty : Common.Settings.PBSettingsV3.String[4326].Msg;
    }
    private SortData Sort { get { return ((HeroExchangeUIData)Common.Data.PBDatas.UIDatas.UI(SID.HeroExchangeController)).FilterData; } }


    /// <summary> OnPress 將英雄清單排序 wiki13 </summary>
    public void OnSortList()
    {
        // SortList is passed as the callback, so the list is re-sorted with the filter chosen in
        // the dialog.
        PlayerClassifyUI.Show(Sort, SortList, SortMsgType.NONE);
    }

    private void CallBackFromExchange()
    {
        // Re-sorts only while the combinable filter is on.
        if (IsOnFlag) {
            SortList();
        }
    } //有提到checkbox單純為篩選不做任何呼叫

    /// <summary> wiki12 :: 分頁切換 </summary>
    public void TabSwitch(TabButton btn)
    {
        // Tab buttons must be named "Button" followed by the numeric page value, for example
        // Button3; int.Parse throws on any other name.
        var typeString = btn.name.Replace("Button", string.Empty);
        int type = int.Parse(typeString);
        CurrentPage = (ExchangePageType)type;
        UpdatePanel();
    }

    /// <summary> 按下回上一頁 </summary>
    public Action OnReturn
    {
        get
        {
            // Each read returns a new delegate that starts the main menu theme coroutine.
            return () => {
                CoroutineV2.StartCoroutine(MainMenuController.ShowTheme(SID.MainMenuController));
            };
        }
    }

    /// <summary> Wiki01 Initial參數 </summary>
    public HeroExchangeUIData ExchangeData { get { return (HeroExchangeUIData)UIData; } }
        

    public override IEnumerator ShowStage(SID fromSid, object[] param)
    {
        yield break;
    }

    public override void EndStage()
    {
    }
}
