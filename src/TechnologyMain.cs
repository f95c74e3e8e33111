/*
 * Shows army entries grouped by attribute tab and, within a tab, in five rows by PlayerSep1 value,
 * each row showing four cards per page. ShowPage marks the tab, builds the five rows once and
 * fills them through UpdatePage. Calculation works out the page count from the sort data and shows
 * either the page selector or a tip text. Switching tabs, changing pages and the panel callback
 * all end in a redraw. While connected to the server, a click on an army card in the edit data
 * opens a TechnologyPanel for that entry.
 */
using Cyrevio;
using Cyrevio.UI;
using System;
using UnityEngine;
using PBUIMainController = MainControl;
using Common.Settings;
using Common.Data;
using UnityEngine.UI;
using System.Collections.Generic;
using Assets.Common.Scripts.Datas.UIData;

/// <summary>
/// 科技院主篩選頁面
/// </summary>
public class TechnologyMain : MonoBehaviour 
{
    /// <summary>
    /// 科技院Data
    /// </summary>
    [HeavyDutyInspector.Comment("科技院主篩選頁面", HeavyDutyInspector.CommentType.Info, order = 0)]
    public TechnologyController MainController;

    /// <summary>
    /// tab item GameObject。吃資料用，不是顯示
    /// </summary>
    [HeavyDutyInspector.Comment("blue red green yello", HeavyDutyInspector.CommentType.Info, order = 0)]
    public TabButton[] TabButtons;

    /// <summary>
    /// 上方 Icon 提示的顯示GameObject
    /// </summary>
    [HeavyDutyInspector.Comment("屬性加成上方提示 blue red green yello - top side", HeavyDutyInspector.CommentType.Info, order = 0)]
    public GameObject[] ExtraIconUp;

    [SerializeField]
    [HeavyDutyInspector.Comment("Raw 根據職業  戰  騎  宮  法  牧", HeavyDutyInspector.CommentType.Info, order = 0)]
    public TechnologyRow TechnologyRow;

    /// <summary>
    /// 統一放置的空間
    /// </summary>
    [SerializeField]
    [HeavyDutyInspector.Comment("裝放ROW的空間", HeavyDutyInspector.CommentType.Info, order = 0)]
    public GameObject TechnologyContainer;

    /// <summary>
    /// rows
    /// </summary>
    List<TechnologyRow> TechnologyRows;

    /// <summary>
    /// Selector Page
    /// </summary>
    [SerializeField]
    [HeavyDutyInspector.Comment("切頁", HeavyDutyInspector.CommentType.Info, order = 0)]
    public CommonPageSelector pageSelectorCommom;

    /// <summary>
    /// Selector Page 位置
    /// </summary>
    [SerializeField]
    [HeavyDutyInspector.Comment("切換頁數物件座標", HeavyDutyInspector.CommentType.Info, order = 0)]
    public GameObject SelectPagePosition;

    [SerializeField]
    [HeavyDutyInspector.Comment("下方提示文字", HeavyDutyInspector.CommentType.Info, order = 0)]
    public Text TipTxt;

    [SerializeField]
    [HeavyDutyInspector.Comment("下方提式文字背景", HeavyDutyInspector.CommentType.Info, order = 0)]
    public GameObject TipBG;

   
    #region 選擇不同屬性

    /// <summary>
    /// 目前所在的頁面
    /// </summary>
    PlayerAttribute _nowPage = PlayerAttribute.Blue;
    PlayerAttribute NowPage
    {
        get
        {
            return _nowPage;
        }
        set
        {
            _nowPage = value;
            // Every change also records the tab in the shared TechnologyUIData.
            UIdata.NowTab = value;
        }
    }

    /// <summary>
    /// 顯示某屬性頁  hbr
    /// </summary>
    /// <param name="page"></param>
    public void ShowPage(PlayerAttribute page)
    {
        NowPage = page;
        if (pageSelectorCommom == null)
        {
            InitionPageSelector();
        }

        // 顯示分頁選擇
        TabButtons.ForEach(c => c.IsOnWithoutDispatchEvent = false);
        // The tab array is zero-based while attribute values start at 1 here, e.g. attribute value
        // 2 selects TabButtons[1].
        TabButtons[(int)NowPage - 1].IsOnWithoutDispatchEvent = true;


        // 隱藏屬性Icon 提示
        ExtraIconUp.ForEach(c => c.SetActive(false));


        // 初始化
        if (TechnologyRows == null)
        {
            TechnologyRows = new List<TechnologyRow>();
            // Rows are built once, 176 units apart starting at y 314: 314, 138, -38, -214, -390.
            for (int i = 0; i < 5; i++)
            {
                var r = TechnologyContainer.ExAddChild(TechnologyRow.gameObject);
                
                var pos = r.transform.localPosition;
                pos.x = -269;
                pos.y = (314 - (i * 176 ));
                r.transform.localPosition = pos;
                TechnologyRows.Add(r.GetComponent<TechnologyRow>());
            }
            
        }

        UpdatePage();
    }


    /// <summary>
    /// 初始化頁數切換的視窗
    /// </summary>
    void InitionPageSelector()
    {
        if (pageSelectorCommom == null)
        {
            var pageSelectPrefab = Resources.Load<GameObject>(CommonPageSelector.ComonPrefabURL);
            pageSelectorCommom = SelectPagePosition.ExAddChild(pageSelectPrefab).GetComponent<CommonPageSelector>();
        }        
        // A freshly created selector gets its page count and tip state straight away.
        Calculation();
    }

    /// <summary>
    /// 根據屬性種類區分頁者的下載資料格式
    /// </summary>
    Assets.Common.Scripts.Datas.UIData.TechnologySortData SortDataByPage
    {
        get
        {
            return MainController.TechnologyData.TechnologySort[NowPage];
        }
    }

	/// <summary>
    /// 更新目前的頁面
    /// </summary>
    private void UpdatePage()
    {
        // 填入各職業
        for (int i = 0; i < TechnologyRows.Count; i++)
        {
            // Row i shows the entries of PlayerSep1 value i + 1 for the current attribute.
            var list = SortDataByPage.GetSortBySep((PlayerSep1)(i + 1));
            TechnologyRows[i].SetData(list, (PlayerSep1)(i + 1));
        }

        // Unlocked/total counter, e.g. "3/12".
        MainController._unlockAmount.text = SortDataByPage.UnluckArmy + "/" + SortDataByPage.TotalArmy;
        PBUIMainController.Instance.SourceManager.AttributeIconSetting.Set(MainController._unlockIcon, _nowPage);
    }

    /// <summary>
    /// 計算目前部隊上限
    /// </summary>
    void Calculation()
    {
        // 總格數
        var a = 4;

        // 總數
        var d = SortDataByPage.AmyMaxAmountFromAll;
        // 餘
        var e = d % a;

        // 演算法，切換頁數
        MainController.TechnologyData.TotalPage = (d / a);
        // Pages hold 4 entries, rounded up: 10 entries give 10 / 4 = 2 plus 1 for the remainder of
        // 2, so 3 pages. Each call restarts on page 1.
        MainController.TechnologyData.CurrentPage = 1;
        if (e > 0) MainController.TechnologyData.TotalPage += 1;

        pageSelectorCommom.CurrentPage = MainController.TechnologyData.CurrentPage;
        pageSelectorCommom.TotalPage = MainController.TechnologyData.TotalPage;

        # region 說明文字

        // With one page or none, the selector is hidden and the tip text and its background show
        // instead.
        bool isNotDislayPageSelector = MainController.TechnologyData.TotalPage <= 1;
        if (isNotDislayPageSelector)
            TipTxt.text = PBSettingsV3.Technology.String[29].Msg;

        TipBG.SetActive(isNotDislayPageSelector);
        //按照當前狀況決定要怎麼處理說明
        SelectPagePosition.SetActive((!isNotDislayPageSelector));
        #endregion
    }

    /// <summary>
    /// 當換頁按鈕被按下
    /// </summary>
    private void OnSendPageChangedMessage(object[] param)
    {
        // Copies the selector's page into the data, then each row redraws its four cells.
        MainController.TechnologyData.CurrentPage = pageSelectorCommom.CurrentPage;
        TechnologyRows.ForEach(c => c.UpdateArmyByPage());
    }

    /// <summary>
    /// 返回鈕
    /// </summary>
    public Action OnReturn
    {
        get
        {
            // Each read returns a new delegate; invoking it starts the coroutine that shows the
            // edit screen.
            return () => CoroutineV2.StartCoroutine(MainMenuController.ShowTheme(SID.EditController, null));
        }
    }

    /// <summary>
    /// 按下 Tab
    /// </summary>
    /// <param name="btn"></param>
    public void TabSwitch(TabButton btn)
    {
        // 找到是幾號
        var name = btn.name.Replace("Button", string.Empty);
        // The tab number comes from the button's name with "Button" removed, e.g. "Button3" gives
        // 3.
        var newIndex = int.Parse(name);

        // 當同時間按下同個按鈕，無作用
        if (newIndex == (int)NowPage)
            return;

        NowPage = (PlayerAttribute)newIndex;

        // 換頁後重新計算頁碼
        Calculation();

        // Calculation runs first, so the rows redraw from page 1.
        ShowPage(_nowPage);
    }

    #endregion

    #region 連網用

    public TechnologyUIData UIdata
    {
        get
        {
            // Fetched from the shared UI data store on every access, not cached.
            var misc = (TechnologyUIData)PBDatas.UIDatas.UI(SID.TechnologyController);
            return misc;
        }
    }

    private void OnEnable()
    {
        // Listens for army-card clicks in the edit data only while enabled and connected;
        // OnDisable removes the same handler.
        if (Engine.Net.NetManager.IsConnectToServer())
        {
            ((EditUIData)PBDatas.UIDatas.UI(SID.EditController)).EditEvent.AddCallback(Assets.Common.Scripts.Event.EditDataEvent.EditDataType.CLICK_ARMY_ITEM, selectPlayer);
        }
    }

    private void OnDisable()
    {
        if (Engine.Net.NetManager.IsConnectToServer())
        {
            ((EditUIData)PBDatas.UIDatas.UI(SID.EditController)).EditEvent.RemoveCallback(Assets.Common.Scripts.Event.EditDataEvent.EditDataType.CLICK_ARMY_ITEM, selectPlayer);
        }
    }

    private void selectPlayer(object[] param)
    {
        // param[0] must be a TechnologyMainStruct. CallBackFromPanel is passed so the panel can
        // trigger a redraw of the page.
        TechnologyMainStruct data = (TechnologyMainStruct)param[0];
        TechnologyPanel.Create(data, CallBackFromPanel);
    }

    private void CallBackFromPanel()
    {
        UpdatePage();
    }
    #endregion

}
