/*
 * Runs the office stage, with a turntable page and a mall page that swap child panels. On awake
 * while connected it creates the title bar and guide. It then shows the turntable at once if
 * turntable data is cached, otherwise it requests it with RID210. The mall page loads its product
 * list through RID220 on first use and then calls itself again to display it. The internal-point
 * text is redrawn on INTERNAL events and on app restore, and the return action goes back to the
 * city or to the turntable depending on the current page.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using Engine.Datas;
using Assets.Common.Scripts.Datas.UIData;
using Assets.Common.Scripts.Stage;
using Common.Settings;
using Common.Data;
using Common.Audio;
using Common.Resource;
using UnityEngine.UI;
using HeavyDutyInspector;
using Engine.Net;
using Engine.Resource;
using Engine.Utility;

public class OfficeController : BaseUIStage
{
    /// <summary>
    /// OfficeBottom and OfficeProductItem look up this same OfficeUIData by this SID.
    /// </summary>
    public override SID NowSID
    {
        get { return SID.OfficeController; }
    }

    [Comment("下方官廳資源欄位 (detail)", CommentType.Info)]
    public OfficeBottom MainOfficeBottom;
    [Comment("官廳 - 轉盤選單", CommentType.Info)]
    public TurntablePanelNew MainTurntablePanelNew;
    [Comment("官廳 - 購物區", CommentType.Info)]
    public OfficeMallCentre MainOfficeMallCentre;

    [Comment("內政點 - 資源數量", CommentType.Info)]
    public Text _txtPointAmount;

    //檢查官廳資料是否存在
    public OfficeUIData OfficeData
    {
        // A plain cast, so a UIData of another type throws InvalidCastException.
        get { return (OfficeUIData)UIData; }
    }

    /// <summary>
    /// Entry 0 is shown on the turntable page, entry 1 on the mall page.
    /// </summary>
    [Comment("上方購買Banner btn & MallBtn", CommentType.Info)]
    public GameObject[] TopBanner;

    [Comment("保護物件位置", CommentType.Info)]
    public GameObject ProtectPos;
    [Comment("虛弱物件位置", CommentType.Info)]
    public GameObject WeakPos;

    bool updateTipMode;

    public override void AwakeStage()
    {
        if (NetManager.IsConnectToServer())
        {
            GuideBook.GuideBookPointerData hitPath = new GuideBook.GuideBookPointerData(GuideBook.MainPageType.CITY, GuideBook.SubPageType.Office, 1);
            UITitle.CreateTitle(gameObject, PBSettingsV3.OfficePoint.StringOfficePoint[205].Msg, this.OnReturn, hitPath);

            GuideOperatePanel.ChcekCreateOperate(MainControl.NowCanvas, GuideBook.SubPageType.Office);
        }


        // Cached turntable data skips the RID210 request.
        if (OfficeData.TurntableData.HaveDataFlag)
        {
            ShowTurntablePage();
        }
        else
        {

            // UpdateOfficeInfo only starts GetOfficeInfo and finishes at once.
            CoroutineV2.StartCoroutine(UpdateOfficeInfo());
        }

        // Both position objects are cleared on every awake, whichever branch ran.
        WeakPos.ExRemoveAllChildren();
        ProtectPos.ExRemoveAllChildren();
    }

    public void OnEnable()
    {
        if (NetManager.IsConnectToServer())
        {
            // Each subscription here is removed in OnDisable, so reenabling does not add a second
            // handler.
            ApplicationEx.OnAppRestore += ReUpdateOffice;
            //內政點類型發生改變時
            PBDatas.UserData.UserEvent.AddCallback(UpdateUserData.Event.UpdateUserDataType.INTERNAL, OnUpdateInternal);

        }


    }
    void OnDisable()
    {
        if (NetManager.IsConnectToServer())
        {
            //內政點類型發生改變時
            PBDatas.UserData.UserEvent.RemoveCallback(UpdateUserData.Event.UpdateUserDataType.INTERNAL, OnUpdateInternal);
            ApplicationEx.OnAppRestore -= ReUpdateOffice;
        }
    }
    public void OnUpdateInternal(object[] param = null)
    {
        if (_txtPointAmount != null)
            UpdateInternalTxt();
    }
    void UpdateInternalTxt()
    {
        // Shown as current over maximum, for example "35/100".
        _txtPointAmount.text = PBDatas.UserData.Internal.ToString() + "/" + PBDatas.UserData.InternalMax.ToString();
    }
    public void ReUpdateOffice()
    {
        if (NetManager.IsConnectToServer())
        {

            if (_txtPointAmount != null)
                UpdateInternalTxt();

            if (MainOfficeBottom)
                MainOfficeBottom.SetDetail();

        }
    }
    public void ShowTurntablePage()
    {
        // Unlike the event paths, this writes _txtPointAmount without a null check, so the field
        // must be assigned.
        UpdateInternalTxt();
        MainOfficeBottom.SetDetail();
        MainOfficeMallCentre.Hide();
        MainTurntablePanelNew.Show();

        TopBanner[0].SetActive(true);
        TopBanner[1].SetActive(false);

        WeakPos.SetActive(true);
        ProtectPos.SetActive(true);
    }

    public void ShowMallPage()
    {
        //判斷商品未載入
        if (!OfficeData.MallData.HaveDataFlag)
        {
            // GetMallInfo stores the products and calls ShowMallPage again, which then takes the
            // display branch; if the request fails, the page stays as it was.
            UpdateMallInfo();
        }
        else
        {
            MainTurntablePanelNew.Hide();
            // Show also records MALL as the current page, which OnReturn reads.
            MainOfficeMallCentre.Show();

            TopBanner[0].SetActive(false);
            TopBanner[1].SetActive(true);

            WeakPos.SetActive(false);
            ProtectPos.SetActive(false);
        }
    }

    /// <summary>
    /// 檢查轉盤獎勵包放置格式
    /// </summary>

    public void CheckResouceBag()
    {
        ResourceBag.addObject();
    }

    /// <summary>
    /// 返回
    /// </summary>
    public System.Action OnReturn
    {
        get
        {
            // A new delegate is made on each read; it checks the current page when invoked, not
            // when created.
            return new System.Action(() =>
            {
                if (OfficeData.CurrentPage == TurntablePageType.TURNTABLE)
                {
                    CoroutineV2.StartCoroutine(MainMenuController.ShowTheme(SID.CityController));
                }
                else
                {
                    ShowTurntablePage();
                }
            });
        }
    }

    public override IEnumerator ShowStage(SID fromSid, object[] param)
    {
        yield break;
    }

    public override void EndStage()
    {

    }
    /// <summary>
    /// 取得官廳資料
    /// </summary>
    /// <returns></returns>
    IEnumerator UpdateOfficeInfo()
    {
        CoroutineV2.StartCoroutine(GetOfficeInfo());
        yield break;
    }

    IEnumerator GetOfficeInfo()
    {
        DebugEx.Log("SendRID210 : 取得官廳資料");
        RID210Request req = new RID210Request();
        yield return NetManager.Send(req);
        // An incorrect result is dropped without a message.
        if (req.IsResultCorrect())
        {
            // A nonzero status is only logged, and the turntable page is not shown.
            if (req.Status == 0)
            {
                //取得轉轉盤可以轉的點數和轉盤對應的物品圖示資料
                OfficeData.TurntableData.SetInfoData(req.Result);
                ShowTurntablePage();
            }
            else
            {
                DebugEx.LogError("rid210 err");
            }
        }
    }

    void UpdateMallInfo()
    {
        CoroutineV2.StartCoroutine(GetMallInfo());
    }
    /// <summary>
    /// 取得商店資料
    /// </summary>
    /// <returns></returns>
    public IEnumerator GetMallInfo()
    {
        DebugEx.Log("SendRID220 : 取得官廳商店資料");
        RID220Request req = new RID220Request();
        yield return NetManager.Send(req);
        if (req.IsResultCorrect())
        {
            if (req.Status == 0)
            {
                // 在req.Status == 0的狀況下，取得成功資訊，並記錄
                OfficeData.MallData.SetAllProductData(req.Result);
                // Re-entering ShowMallPage shows the mall once the stored data reports it is
                // loaded.
                ShowMallPage();
            }
            else
            {
                // 在req.Status != 0的狀況下，印出錯誤
                DebugEx.LogError("rid220 err");
            }
        }
    }

}
