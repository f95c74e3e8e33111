/*
 * Drives the Step2 enhancement panel. A slider picks how many levels to add, the buttons beside it
 * step the value by amounts that grow while held, and every value change makes EnhancePage
 * recalculate and refreshes the HP/ATK/DEF preview. The selected player and the current page come
 * from the EnhanceUIData shared with EnhanceMain. EnhanceMain calls Show when a hero is chosen,
 * and calls Clear to reset the panel.
 */
using System;
using System.Collections.Generic;
using Assets.Common.Scripts.Datas.UIData;
using UnityEngine;
using UnityEngine.UI;
using Cyrevio.UI;
using Common.Audio;
using Common.Players;
using Common.Settings;

public class EnhanceUpController : MonoBehaviour
{
    #region 參數

    [HeavyDutyInspector.Comment(" resource icon for enhance ")]
    public Sprite[] _enhanceIcon;

    [HeavyDutyInspector.Comment(" resource icon for itemUp ")]
    public Sprite[] _itemUpIcon;

    [HeavyDutyInspector.Comment("resource coin obj  ")]
    public GameObject[] _coinObj;

    [HeavyDutyInspector.Comment("消耗資源 Icon - resource")]
    public Image _costIcon;

    [HeavyDutyInspector.Comment("消耗資源 Icon -  coin")]
    public Image _costCoinIcon;

    [HeavyDutyInspector.Comment("slider Text - resource & coin")]
    public Text[] _sliderTxt;

    [HeavyDutyInspector.Comment("消耗資源 Text - resource & coin")]
    public Text[] _costTxt;

    [HeavyDutyInspector.Comment("bar旁的0減少 1增加 按鈕")]
    public Button[] _barPlusBtn;

    [HeavyDutyInspector.Comment("前往強化按鈕")]
    public Button _enhanceBtn;

    [HeavyDutyInspector.Comment("選取最大值按鈕")]
    public Button ChoseMaxBtn;

    [HeavyDutyInspector.Comment("前往轉生按鈕")]
    public Button _evolutionBtn;

    [HeavyDutyInspector.Comment("強化頁面")]
    public EnhancePage _EnhancePage;

    [HeavyDutyInspector.Comment("寶物授予頁面")]
    public ItemUpPage _ItemUpPage;

    [HeavyDutyInspector.Comment("選角頁面")]
    public EnhanceMain _enhanceMain;

    [HeavyDutyInspector.Comment("左上角色選取容器")]
    public GameObject _playerContainer;

    [HeavyDutyInspector.Comment("Slider控制器")]
    public Slider _Slider;

    [HeavyDutyInspector.Comment("屬性頁面的TabGroup")]
    public TabButton[] AttributeTabBtn;

    #endregion

    private List<IEnhanceUp> _Page;

    #region 參數屬性

    private EnhanceUIData EnhanceUpData { get { return (EnhanceUIData)Common.Data.PBDatas.UIDatas.UI(SID.EnhanceController); } }

    private EnhanceUpPageType CurrentPage { get { return EnhanceUpData.CurrentPage; } }

    public void SetSliderBtnEnable(bool bShow)
    {
        // Enabling or disabling the slider also covers the step buttons and the handle's Button,
        // so the value cannot change through any of them while disabled.
        _barPlusBtn.ForEach(c => c.interactable = bShow);
        _Slider.handleRect.GetComponent<Button>().interactable = bShow;
        _Slider.enabled = bShow;
    }

    #endregion

    /// <summary>
    /// 顯示
    /// </summary>
    public void Show()
    {
        // Initial already runs ShowPageByType; Show runs it again and only then activates the
        // panel.
        Initial();
        ShowPageByType();
        gameObject.SetActive(true);
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Initial()
    {
        EnhanceUpData.SetCurrentPage(EnhanceUpPageType.Enhance);

        // The page list is rebuilt on each Initial with EnhancePage as its only entry.
        _Page = new List<IEnhanceUp>()
    {
        _EnhancePage
    };

        ShowPageByType();
    }

    /// <summary>
    /// 滑桿改變
    /// </summary>
    /// <param name="newValue"></param>
    public void OnValueChanged(float newValue)
    {
        // The page recalculation runs before the preview, so both reflect the new slider value.
        _EnhancePage.UpdatelCalculate();
        UpdatePreviewAttribute();
        PBAudio.Play(AudioID.InCrease);
    }

    /// <summary>
    /// 根據頁面index設定
    /// </summary>
    public void ShowPageByType()
    {
        AttributeTabBtn.ForEach(c =>
        {
            // All tabs are cleared without dispatching events before exactly one is turned on.
            c.IsOnWithoutDispatchEvent = false;
        });

        // Attribute values start at 1 for tab 0, so attribute 3 selects tab 2; with no selected
        // player, tab 0 is used.
        var attributeIndex = EnhanceUpData.SelectPlayer != null ? (int)EnhanceUpData.SelectPlayer.Attribute - 1 : 0;
        AttributeTabBtn[attributeIndex].IsOn = true;

        _EnhancePage.IsFirst = false;
        _EnhancePage.Show();

        UpdatePreviewAttribute();
    }

    #region 事件快顯卡

    /// <summary>
    /// 事件-改變武將
    /// </summary>
    public void ClickChangePlayer()
    {
        _EnhancePage.OnChangePlayer();
    }

    /// <summary>
    /// 前往 - 強化頁面
    /// </summary>
    public void GoEnhance()
    {
        _EnhancePage.GoEnhanceUp();
    }


    /// <summary>
    /// 滑桿增加
    /// </summary>
    public void Increase()
    {
        // The step grows with hold count through integer halving: PressTime 1 adds 1, PressTime 2
        // or 3 adds 2, and PressTime 4 adds 3. Unity's Slider clamps the result to its range.
        var p = PressTime / 2;
        _Slider.value += (p + 1);
    }

    /// <summary>
    /// 滑桿減少
    /// </summary>
    public void Decrease()
    {
        var p = PressTime / 2;
        _Slider.value -= (p + 1);
    }

    public void Clear()
    {
        _EnhancePage._txtLV.ForEach(c => { c.text = "--"; });
        _barPlusBtn.ForEach(c => c.interactable = false);
        _Slider.handleRect.GetComponent<Button>().interactable = false;
        _costTxt.ForEach(c => c.text = "0");
        // A 0..0 range pins the slider at 0, so the preview below shows no level gain.
        _Slider.maxValue = 0;
        _Slider.minValue = 0;
        _sliderTxt[0].text = "0";
        _sliderTxt[1].text = PBSettingsV3.String[1219].Msg;
        UpdatePreviewAttribute();
        _EnhancePage._txtGoChange.text = string.Empty;
        _EnhancePage._ResourceObj.SetActive(true);
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// 點下加一
    /// </summary>
    public void PressIncrease()
    {
        // Each call raises PressTime, so the step size grows until the matching Off call resets it
        // to 0.
        PressTime += 1;
        this.Increase();
        DebugEx.Log("長壓增加 - 開始:", PressTime);
    }

    /// <summary>
    /// 點下減一
    /// </summary>
    public void PressDecrease()
    {
        PressTime += 1;

        this.Decrease();
    }

    /// <summary>
    /// 放開加一
    /// </summary>
    public void PressIncreaseOff()
    {
        PressTime = 0;
    }

    /// <summary>
    /// 放開減一
    /// </summary>
    public void PressDecreaseOff()
    {
        PressTime = 0;
    }

    /// <summary>
    /// 壓按的tTime
    /// </summary>
    int PressTime { get; set; }

    #endregion

    /// <summary>
    /// 更新預覽 HP ATK DEF
    /// </summary>
    public void UpdatePreviewAttribute()
    {
        if (EnhanceUpData.SelectPlayer == null)
        {
            // With no selected player, every current and preview field shows "--".
            CurrentAttributes.ForEach(c =>
            {
                c.text = "--";
            });

            AfterAttributes.ForEach(c =>
            {
                c.text = "--";
            });
        }
        else
        {
            // Index 0, 1 and 2 are HP, ATK and DEF in both arrays, which must each hold at least
            // three Texts.
            CurrentAttributes[0].text = EnhanceUpData.SelectPlayer.Hp.ToString();
            CurrentAttributes[1].text = EnhanceUpData.SelectPlayer.Atk.ToString();
            CurrentAttributes[2].text = EnhanceUpData.SelectPlayer.Def.ToString();

            // The preview is built on a second PlayerDB made from the selected player's serialized
            // data, and the raised level is set there. For example, Level 10 with a slider value
            // of 5 shows stats at level 15.
            var json = Json.Parse(EnhanceUpData.SelectPlayer.DBData.ToString());
            var playerDB = new PlayerDB(EnhanceUpData.SelectPlayer.PlayerId, json);
            playerDB.DBData.Level = EnhanceUpData.SelectPlayer.Level + (int)_Slider.value;
            AfterAttributes[0].text = playerDB.Hp.ToString();
            AfterAttributes[1].text = playerDB.Atk.ToString();
            AfterAttributes[2].text = playerDB.Def.ToString();
        }


    }

    [HeavyDutyInspector.Comment("目前的數值: HP -> ATK -> DEF")]
    public Text[] CurrentAttributes;
    [HeavyDutyInspector.Comment("之後的數值: HP -> ATK -> DEF")]
    public Text[] AfterAttributes;

    /// <summary>
    /// 點選全選
    /// </summary>
    public void OnGoMax()
    {
        // The hold count is reset so the next step press starts again at a step of 1.
        PressTime = 0;
        _Slider.value = _Slider.maxValue;
    }
}
