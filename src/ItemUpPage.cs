/*
 * Lets the player spend owned items to raise one enhancement stat of the selected card, with Hp,
 * Atk or Def chosen by tab. CurrentResource holds the tab number and is cast to PlayerAbility.
 * ResetItem bounds the shared slider to what can still be added, and UpdatelCalculate redraws the
 * bars, texts and cost from the slider value. GoEnhanceUp runs Grant, which sends the request and,
 * on success, applies the stat locally, rebuilds the selected player, refreshes the page and plays
 * a two-second effect. Hide removes any effect still showing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Common.Data;
using static Common.Data.PBDatas;
using Common.Players;
using Common.Settings;
using Engine.AudioV2;
using Engine.Net;
using Engine.Resource;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using HeavyDutyInspector;
using DebugModels;

/// <summary>
/// 寶物授予Page
/// </summary>
public class ItemUpPage: AttributeInfo, IEnhanceUp
{
    [Comment("橘色成長bar", CommentType.Info)]
    public Image     OrangeBar;
    [Comment("紅色成長bar", CommentType.Info)]
    public Image     RedBar;
    [Comment("文字上方", CommentType.Info)]
    public Text[]    _txtAttribute;
    [Comment("文字bar上", CommentType.Info)]
    public Text      _txtAttributeInfo;
    /// <summary>效果物件</summary>
    private GameObject _effectShowing;
    [Comment("使用特效", CommentType.Info)]
    public GameObject UseEffect;
    [Comment("贈與音效", CommentType.Info)]
    public AudioClip  GiveSound;

    private IEnumerator _effectRoutine;

    private float _grantedAmount;

    public override void Initial()
    {
        // Hides the second cost coin and moves the first into place, since this page fills only
        // costTxt[0].
        _EnhanceUpController._coinObj[1].SetActive(false);
        _EnhanceUpController._coinObj[0].transform.localPosition = new Vector2(-9f, -20f);

        // An unset (zero) value falls back to the first tab; tabs are indexed CurrentResource - 1,
        // so values start at 1.
        CurrentResource = CurrentResource == 0 ? 1 : CurrentResource;
        // Setting the toggles without dispatching keeps the tab change handlers from firing.
        TabButtons.ForEach (c => c.IsOnWithoutDispatchEvent = false);
        TabButtons[CurrentResource - 1].IsOnWithoutDispatchEvent = true;
        ResetItem();
        UpdatelCalculate();
    }

    public override void Hide()
    {
        RemoveEffect();
        base.Hide ();
    }

    public override void UpdateInfo(int nType)
    {
        CurrentResource = nType;
        ResetItem();
        UpdatelCalculate();
    }

    public void ResetItem()
    {
        PlayerDB selectedCard       = EnhanceUpData.SelectPlayer;
        int      maxEnhance         = EnhanceUpData.GetMaxEnhance(selectedCard, ResourceType);
        int      nowEnhanceAtkValue = selectedCard.EnhanceAtk;
        int      gaveNumber         = PBDatas.UserData.GetItemUpNum((int)ResourceType);
        // The total is capped at current enhancement plus owned items, but never past maxEnhance:
        // with current 40, owned 30 and max 50 it gives 50, so the slider runs 0 to 10.
        int      maxResoureceNumber
            = (GetPlayerEnhanceAttribute + gaveNumber) < maxEnhance
                ? (GetPlayerEnhanceAttribute + gaveNumber)
                : maxEnhance;
        
        // Slider的最大值重設為，目前資源可以提取到的上界
        _EnhanceUpController._Slider.maxValue = maxResoureceNumber - GetPlayerEnhanceAttribute;
        _EnhanceUpController._Slider.minValue = 0;
        _EnhanceUpController._Slider.value    = 0;

        _txtAttribute[0].text = this.GetAttributeName + " " + this.GetPlayerAttribute;
        // The icon array is indexed by ability minus one, matching the 1-based tab numbers.
        _EnhanceUpController._costIcon.sprite = _EnhanceUpController._itemUpIcon[(int)ResourceType - 1];

        _EnhanceUpController._sliderTxt[0].text = GetPlayerEnhanceAttribute.ToString();
        _EnhanceUpController._sliderTxt[1].text = maxResoureceNumber.ToString();

        for (int i = 0; i < this._resourceTxt.Length; i++)
        {
            // Item counts are read for ids 1 up to the number of labels, one per tab.
            _resourceTxt[i].text = PBDatas.UserData.GetItemUpNum(i + 1).ToString();
        }
    }

    /// <summary>
    /// Short stat label for the current tab, or an empty string for any other ability.
    /// </summary>
    private string GetAttributeName
    {
        get
        {
            PlayerDB selectedCard = EnhanceUpData.SelectPlayer;
            if (this.ResourceType == PlayerAbility.Hp)
            {
                return "兵";
            }
            else if (this.ResourceType == PlayerAbility.Atk)
            {
                return "攻";
            }
            else if (this.ResourceType == PlayerAbility.Def)
            {
                return "防";
            }
            return string.Empty;
        }
    }

    /// <summary>
    /// Base stat of the selected card for the current tab; any other ability logs and returns 0.
    /// </summary>
    private int GetPlayerAttribute
    {
        get
        {
            PlayerDB selectedCard = EnhanceUpData.SelectPlayer;
            if (this.ResourceType == PlayerAbility.Hp)
            {
                return selectedCard.Hp;
            }
            else if (this.ResourceType == PlayerAbility.Atk)
            {
                return selectedCard.Atk;
            }
            else if (this.ResourceType == PlayerAbility.Def)
            {
                return selectedCard.Def;
            }
            DebugEx.Log("Err 寶物授予不存在的數值ID", (int)this.ResourceType);
            return 0;
        }
    }

    /// <summary>
    /// Enhancement already applied to that stat, with the same fallback.
    /// </summary>
    private int GetPlayerEnhanceAttribute
    {
        get
        {
            PlayerDB selectedCard = EnhanceUpData.SelectPlayer;
            if (this.ResourceType == PlayerAbility.Hp)
            {
                return selectedCard.EnhanceHp;
            }
            else if (this.ResourceType == PlayerAbility.Atk)
            {
                return selectedCard.EnhanceAtk;
            }
            else if (this.ResourceType == PlayerAbility.Def)
            {
                return selectedCard.EnhanceDef;
            }
            DebugEx.Log("Err 寶物授予已加總數值 不存在的數值ID", (int)this.ResourceType);
            return 0;
        }
    }

    public EnhanceUpPageType PageType
    {
        get { return EnhanceUpPageType.ItemUp; }
    }

    public int CurrentResource { get; set; }

    public void GoEnhanceUp()
    {
        CoroutineV2.StartCoroutine(Grant());
    }

    public void UpdatelCalculate()
    {
        PlayerDB             selectedCard    = EnhanceUpData.SelectPlayer;
        int                  maxEnhance      = EnhanceUpData.GetMaxEnhance(selectedCard, ResourceType);

        // The preview adds the slider value to the base stat.
        _txtAttribute[1].text = (_EnhanceUpController._Slider.value + GetPlayerAttribute).ToString();
        _txtAttributeInfo.text = GetPlayerEnhanceAttribute + " / " + maxEnhance;

        // The orange bar shows the applied share, and the red bar adds the slider preview: 40
        // applied, slider 6 and max 50 give 0.8 and 0.92.
        float calculateBarValue              = (float)GetPlayerEnhanceAttribute / maxEnhance;
        OrangeBar.fillAmount = calculateBarValue;
        
        float calculateRedBarValue           = (GetPlayerEnhanceAttribute + _EnhanceUpController._Slider.value) / maxEnhance;
        RedBar.fillAmount = calculateRedBarValue;

        //重算消耗
        _EnhanceUpController._costTxt[0].text = _EnhanceUpController._Slider.value.ToString();
        UpdateEnhanceBtn (0);
    }

    private PlayerAbility ResourceType
    {
        get { return (PlayerAbility)CurrentResource; }
    }

    /// <summary>
    /// The slider is read once as the cost before sending; with no selected card it logs and stops.
    /// </summary>
    public IEnumerator Grant()
    {        
        DebugEx.Log("SendRID126 : 寶物授予");
        PlayerDB player = EnhanceUpData.SelectPlayer;
        if (player == null)
        {
            DebugEx.LogError("EaterCard is Null");
            yield break;
        }
        string eaterPlayerId = player.PlayerId;
        float cost = _EnhanceUpController._Slider.value;

        // Server寶物給強化
        RID126Request req = new RID126Request(eaterPlayerId, ((int)ResourceType), (int)cost, this.GetFackData());
        yield return NetManager.Send(req);
        // When IsResultCorrect is false, nothing is shown; Status is checked only on a correct
        // reply.
        if (req.IsResultCorrect())
        {
            if (req.Status == 0)
            {
                IResourceItem[] uesdItem = ResourceManager.AddResourceItemsFromServer (req.Result);
                PBDatas.PlayerData.AddPlayerAbility(eaterPlayerId, this.ResourceType, (int)this._EnhanceUpController._Slider.value);

                // The card is rebuilt from the updated player table before ResetItem, which zeroes
                // the slider, and UpdatelCalculate then reads the new values.
                EnhanceUpData.SelectPlayer = new PlayerDB (eaterPlayerId, PBDatas.PlayerData.AllPlayers [eaterPlayerId]);
                ResetItem();
                UpdatelCalculate();

                // Stored because the effect coroutine reads it for its label.
                _grantedAmount = cost;
                // Kept in a field so RemoveEffect can refer to the running routine.
                _effectRoutine = ShowUseEffect();
                CoroutineV2.StartCoroutine(_effectRoutine);
            }
            else
            {
                // Statuses 11, 12 and 13 each map to their own message id; any other failing
                // status uses this default.
                int error = 16004;
                switch(req.Status)
                {
                    case 11:
                        error = 1321;
                        break;
                    case 12:
                        error = 1322;
                        break;
                    case 13:
                        error = 1323;
                        break;
                }
                CommonMessage.createOkUI(PBSettingsV3.String[error].Msg, null, string.Empty, string.Empty);
            }
        }
    }

    /// <summary>
    /// Plays the sound, adds a copy of UseEffect under this page with a "+label amount" text, and
    /// destroys it after two seconds.
    /// </summary>
    private IEnumerator ShowUseEffect()
    {
        AudioManagerV2.Play(this.GiveSound, AudioKind.Sound);

        GameObject effect = gameObject.ExAddChild(UseEffect);
        GameObject tip = effect.transform.FindChild("Container/Tip0").gameObject;
        Text txt = tip.transform.ExBindComponent<Text>("Text");
        txt.gameObject.SetActive(true);
        txt.text = string.Format("+{0}", this.GetAttributeName + " " + this._grantedAmount.ToString());
        effect.SetActive(true);
        this._effectShowing = effect;

        yield return new WaitForSeconds(2);

        // Unity's null check is true once RemoveEffect has destroyed the object, so no second
        // Destroy runs.
        if (effect != null)
            Destroy(effect);
    }

    private void RemoveEffect()
    {
        if (_effectRoutine != null)
            StopCoroutine(_effectRoutine);

        // Removes an effect that is still showing when the page hides before the two seconds end.
        if(_effectShowing != null)
            Destroy(_effectShowing);
    }

    /// <summary>
    /// Builds the JSON array sent with the request: two fixed values, then a nested list pairing a
    /// fixed code with the ability number and the negated slider value.
    /// </summary>
    private Json GetFackData()
    {
        Json json = new Json();
        json.IsArray = true;
        json[0] = (Json)215;
        json[1] = (Json)0;

        Json data = new Json();
        float value = this._EnhanceUpController._Slider.value * -1;
        // With CurrentResource 2 and slider 6, this element is parsed from [[28,[2,-6]]].
        json[2] = Json.Parse("[[" + 28 + ",[" + (int)this.ResourceType + "," + value + "]]" + "]");
        return json;
    }
}
