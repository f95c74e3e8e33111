/*
 * Shows one mall card pack entry: the player's balance in the pack's currency, the single and ten
 * draw costs, a banner with shelf status or countdown, and the discount and plus badges. init must
 * run first: it unsubscribes from any earlier MallDB, stores the new data and draw callback, fills
 * the UI, subscribes to countdown and timeout events, and enables the draw buttons only when the
 * pack is not IsShelves. Countdown events rewrite the banner text, and a timeout disables both
 * buttons. The buy handlers check IsEnoughResource for the draw count, then either pass the pack
 * to the callback or show a not-enough message. Disabling the object unsubscribes and clears the
 * data.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using HeavyDutyInspector;
using Common.Mall;
using Common.Players;
using static Common.Data.PBDatas;
using Common.Settings;

public class CardPackObj : MonoBehaviour {
	[CommentAttribute("友情TITLE", CommentType.Info)]
	public Text StoneTitleTxt;
	
	[CommentAttribute("友情數量", CommentType.Info)]
	public Text StoneTxt;
	
	[CommentAttribute("ICON", CommentType.Info)]
	public RawImage StoneIcon;
	
	[CommentAttribute("單抽數量顯示", CommentType.Info)]
	public Text OneResourceNum;
	
	[CommentAttribute("單抽數量圖片", CommentType.Info)]
	public RawImage OneResourceImg;
	
	[CommentAttribute("十抽數量顯示", CommentType.Info)]
	public Text TenResourceNum;
	

	[CommentAttribute("十抽數量圖片", CommentType.Info)]
	public RawImage TenResourceImg;

    [CommentAttribute("廣告圖", CommentType.Info)]
    public RawImage BannerImg;

    [CommentAttribute("廣告文字", CommentType.Info)]
    public Text BannerTxt;

    [CommentAttribute("廣告", CommentType.Info)]
    public GameObject BannerObj;

	[CommentAttribute("單抽按鈕", CommentType.Info)]
	public GameObject OneDrawBtn;
	
	[CommentAttribute("十抽按鈕", CommentType.Info)]
	public GameObject TenDrawBtn;

    [CommentAttribute("DiscountIcon", CommentType.Info)]
    public GameObject DiscountIcon;

    [CommentAttribute("十抽按鈕圖", CommentType.Info)]
    public GameObject TenBtnImg;

    [CommentAttribute("10+1抽按鈕圖", CommentType.Info)]
    public GameObject PlusBtnImg;

    /// <summary>
    /// Set by init; both buy handlers call it with an array of the MallDB, the draw count (1 or 10)
    /// and this object.
    /// </summary>
    private Action<object[]> _drawCard;
    private MallDB _info;
    public MallDB Info
    {
        get
        {
            return _info;
        }
    }

    /// <summary>
    /// Does nothing when no pack is set; init calls it after setInfo so the first banner text is
    /// already in place when ticks arrive.
    /// </summary>
    public void AddEvent()
    {
        if (_info == null)
        {
            return;
        }
        _info.Event.AddCallback(MallEventType.TIME_COUNTDOWN_UPDATE, UpdateTime);
        _info.Event.AddCallback(MallEventType.TIME_OUT, TimeOut);
    }

    /// <summary>
    /// Runs on each countdown tick and re-reads ShelvesRemainTime, so the text tracks the remaining
    /// time; unlike setInfo it has no IsFixedCardPack branch.
    /// </summary>
    void UpdateTime(object[] param = null)
    {
        if (_info.IsShelves)
        {
            BannerTxt.text = PBSettingsV3.String[1414].Msg;
        }
        else
        {
            BannerTxt.text = _info.Name + PBSettingsV3.String[1415].Msg + NumberExtension.ExFormatTimeDDHHMMSSV2(_info.ShelvesRemainTime);
        }
    }

    /// <summary>
    /// Nothing in this class turns the buttons back on except a later init with a pack that is not
    /// IsShelves.
    /// </summary>
    void TimeOut(object[] param = null)
    {
        OneDrawBtn.GetComponent<ButtonEx2>().interactable = false;
        TenDrawBtn.GetComponent<ButtonEx2>().interactable = false;
    }

    /// <summary>
    /// Unsubscribing here stops the MallDB events from calling back into a disabled object.
    /// </summary>
    public void OnDisable()
    {
        RemoveEvent();
    }

    /// <summary>
    /// Also clears _info, so Info returns null and the buy and info handlers return early until
    /// init is called again.
    /// </summary>
    public void RemoveEvent()
    {
        if (_info == null)
        {
            return;
        }
        _info.Event.RemoveCallback(MallEventType.TIME_COUNTDOWN_UPDATE, UpdateTime);
        _info.Event.RemoveCallback(MallEventType.TIME_OUT, TimeOut);
        _info = null;
    }

    public void init(Common.Mall.MallDB data, Action<object[]> callback)
    {
        // Detaches from the previous pack first, so a reused object does not keep handling the old
        // MallDB's events.
        RemoveEvent();
        _info = data;
        _drawCard = callback;

        setInfo();
        AddEvent();
        OneDrawBtn.GetComponent<ButtonEx2>().interactable = !_info.IsShelves;
        TenDrawBtn.GetComponent<ButtonEx2>().interactable = !_info.IsShelves;
    }

    /// <summary>
    /// Single draw: the count checked by IsEnoughResource is the same count put into the callback
    /// array.
    /// </summary>
    public void OnSendBuyCardPack()
    {
        if (_info == null)
        {
            return;
        }
        if (_info.IsEnoughResource(1))
        {
            _drawCard(new object[] { _info, 1, this });
        }
        else
        {
            CommonMessage.NotEnoughByType(_info.Currency, _info.SubCurrency);
        }
    }

    public void OnSendBuyTenCardPack()
    {
        if (_info == null)
        {
            return;
        }
        // Ten draw: same flow as the single draw, with count 10 for both the check and the
        // callback.
        if (_info.IsEnoughResource(10))
        {
            _drawCard(new object[] { _info, 10, this});
        }
        else
        {
            CommonMessage.NotEnoughByType(_info.Currency, _info.SubCurrency);
        }
    }

    public void UpdateStoenInfo()
    {
        if (_info == null)
        {
            return;
        }
        StoneIcon.ExSetTexture(_info.IconPath, _info.IconVersion, Engine.Datas.StorageType.WeakSave);
        // Any currency other than GOLD shows the friend stone balance, not a balance of that
        // specific currency.
        StoneTxt.text = _info.Currency != ResourceItemType.GOLD
            ? UserData.FriendStone.ToString()
            : UserData.Gold.ToString();
        StoneTitleTxt.text = _info.CurrencyName;
    }

    private void setInfo()
    {
        UpdateStoenInfo();
        var str = "";

        // Cost label is the currency name, then Money, then a suffix taken from the settings
        // string table.
        str = _info.CurrencyName + _info.Money.ToString() + PBSettingsV3.String[1413].Msg;
        // When the player cannot afford the draw, the label is passed through ExCombineString with
        // a white color tag template instead of being shown as is.
        OneResourceNum.text = _info.IsEnoughResource(1) == true
            ? str
            : "<color=#FFFFFF>{1}</color>".ExCombineString(str);
        OneResourceImg.ExSetTexture(_info.IconPath, _info.IconVersion, Engine.Datas.StorageType.WeakSave);
        
        str = _info.CurrencyName  + _info.MoneyTen.ToString() + PBSettingsV3.String[1413].Msg;
        TenResourceNum.text = _info.IsEnoughResource(10) == true
            ? str
            : "<color=#FFFFFF>{1}</color>".ExCombineString(str);
        TenResourceImg.ExSetTexture(_info.IconPath, _info.IconVersion, Engine.Datas.StorageType.WeakSave);

        BannerImg.ExSetTextureFromBundle(_info.BannerPath, 1, Engine.Datas.StorageType.WeakSave);
        // IsShelves wins over IsFixedCardPack; a fixed pack gets empty banner text and the whole
        // banner object is hidden just below.
        if (_info.IsShelves)
        {
            BannerTxt.text = PBSettingsV3.String[1414].Msg;
        }
        else if (_info.IsFixedCardPack)
        {
            BannerTxt.text = string.Empty;
        }
        else
        {
            BannerTxt.text = _info.Name + PBSettingsV3.String[1415].Msg + NumberExtension.ExFormatTimeDDHHMMSSV2(_info.ShelvesRemainTime);
        }
        BannerObj.SetActive(!_info.IsFixedCardPack);
        DiscountIcon.SetActive(_info.IsActivity);
        if (_info.IsActivity)
        {
            DiscountIcon.GetComponentInChildren<Text>().text = _info.DiscountMsg;
        }
        // Exactly one of the plus image and the ten draw image is active, chosen by Plus.
        PlusBtnImg.SetActive(_info.Plus);
        TenBtnImg.SetActive(!_info.Plus);
    }

    public void ShowCardPackInfo()
    {
        CardPackInfoPanel.Create(_info);
    }
}
