/*
 * Holds the shared widgets of the grant screen that GrantSliderPage fills in: ability bars,
 * slider, type tabs, cost texts and icons. It passes their UI events on to that page. Show moves
 * the grant step to Step2, opens and sets up the page, and sets the list title. Press and release
 * handlers count how long a plus or minus button is held, so the step grows with repeated presses.
 */
using System;
using Common.Audio;
using Assets.Edit;
using Assets.Edit.Scripts;
using Assets.Common.Scripts.Datas.UIData;
using static Common.Data.PBDatas;
using Common.Players;
using DG.Tweening;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

public class GrantUpPanel : MonoBehaviour
{
    [Comment("下方列表 文字  請點選下方英雄||請點選下方寶物 ", CommentType.Info)]
    public Text _listTItleTxt;

    #region UI
    [Comment("主頁面的素質Bar - HP Atk - Def ", CommentType.Info)]
    public EnhanceBarInfo[] _EnhanceBarInfos;

    [Comment("主頁面的素質", CommentType.Info)]
    public Image mainAttributeImg;

    [Comment(" resource icon for itemUp ", CommentType.Info)]
    public Sprite[] _itemUpIcon;

    [Comment("resource coin obj  ", CommentType.Info)]
    public GameObject[] _coinObj;

    [Comment("消耗資源 Icon - resource & coin", CommentType.Info)]
    public Image _costIcon;

    [Comment("slider Text - resource & coin", CommentType.Info)]
    public Text[] _sliderTxt;

    [Comment("消耗資源 Text - resource & coin", CommentType.Info)]
    public Text[] _costTxt;
    #endregion

    [Comment("bar旁的0減少 1增加 按鈕", CommentType.Info)]
    public Button[] _barPlusBtn;

    [Comment("授予按鈕", CommentType.Info)]
    public Button _enhanceBtn;

    [Comment("寶物授予頁面", CommentType.Info)]
    public GrantSliderPage _GrantPage;

    [Comment("TabGroup", CommentType.Info)]
    public Cyrevio.UI.TabButton[] FoodTabBtn;

    [Comment("Slider控制器", CommentType.Info)]
    public Slider _Slider;

    GrantUIData GrantData
    {
        get
        {
            return (GrantUIData)Common.Data.PBDatas.UIDatas.UI(SID.GrantController);
        }
    }


    public void Clear()
    {
        // Passing null resets each bar before the page recomputes for the current type.
        _EnhanceBarInfos[0].InitialHP(null);
        _EnhanceBarInfos[1].InitialATK(null);
        _EnhanceBarInfos[2].InitialDEF(null);

        _GrantPage.Initial();
    }

    public void Show()
    {
        GrantData.SetGrantStep(EnhanceUpStepType.Step2);
        ShowPageByType();

        _listTItleTxt.text = Common.Settings.PBSettingsV3.String[1326].Msg;

        gameObject.SetActive(true);
    }

    public void OnValueChanged(float newValue)
    {
        // newValue is not used; the page reads the slider itself.
        _GrantPage.UpdatelCalculate();
        PBAudio.Play(AudioID.InCrease);
    }

    public void ShowPageByType()
    {
        _GrantPage.Show();
        // Show runs first, so the first tab is selected before Initial recomputes.
        _GrantPage.Initial();
    }

    public void GoEnhance()
    {
        _GrantPage.GoGrant();
    }

    public void Increase()
    {
        // Step size is PressTime / 2 + 1, so presses 1 to 4 step by 1, 2, 2 and 3. Unity's Slider
        // clamps the result to its range.
        int speed = PressTime / 2;
        _Slider.value += (speed + 1);
    }

    public void Decrease()
    {
        int speed = PressTime / 2;
        _Slider.value -= (speed + 1);
    }

    public void PressIncrease()
    {
        PressTime += 1;
        Increase();
    }

    public void PressDecrease()
    {
        PressTime += 1;
        Decrease();
    }

    public void PressIncreaseOff()
    {
        // Releasing the button resets the count, so the next press starts with a step of 1.
        PressTime = 0;
    }

    public void PressDecreaseOff()
    {
        PressTime = 0;
    }

    int PressTime
    {
        get;
        set;
    }

    public void OnGoMax()
    {
        PressTime = 0;
        _Slider.value = _Slider.maxValue;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
