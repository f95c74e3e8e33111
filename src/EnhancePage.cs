/*
 * Runs the level-up tab of the enhance screen: a material tab picks the element, the shared slider
 * picks how many levels to buy, and Enhance sends the request. ResetItem turns the open tab's
 * material count into the slider range and resets the slider to 0. UpdatelCalculate then prices
 * the slider position in exp and coins and updates the buttons through the base class.
 * CurrentResource is the 1-based element of the open tab and indexes TabButtons, ExtraExpIcon and
 * the enhance icons.
 */
using HeavyDutyInspector;
using UnityEngine;
using Common.Settings;
using Common.Resource;
using Common.Data;
using Engine.Resource;
using Engine.Net;
using UnityEngine.UI;
using System.Collections.Generic;
using Common.Audio;
using Common.Players;
using Assets.Common.Scripts.Datas.UIData;
using DG.Tweening;
using Cyrevio.UI;
using DebugModels;

public class EnhancePage : AttributeInfo, IEnhanceUp {

    [Comment("等級文字", CommentType.Info)]
    public Text[] _txtLV;
    [Comment("強化加成提示ICON", CommentType.Info)]
    public GameObject[] ExtraExpIcon;
    [Comment("強化成功Effect Container", CommentType.Info)]
    public GameObject EffectSuccessContainer;
    [Comment("強化成功Effect", CommentType.Info)]
    public GameObject EffectSuccess;
    [Comment("強化光球Effect", CommentType.Info)]
    public GameObject EffectLight;
    private int CuttentItemID { get; set; }
    /// <summary>
    /// Set after ResetItem plays the icon animation; nothing in this class clears it, so the
    /// animation plays only once.
    /// </summary>
    public bool IsFirst {
        get;
        set;
    }

    public override void Initial() {
        // ShowEffect and ShowLightEffect give their instances these names, so leftovers from an
        // unfinished effect are removed when the page is shown again.
        Transform effectNode = EffectSuccessContainer.transform.FindChild("EffectSuccess");
        if (effectNode != null) {
            Destroy(effectNode.gameObject);
        }
        effectNode = TabButtons[0].transform.parent.gameObject.transform.FindChild("EffectLight");
        if (effectNode != null) {
            Destroy(effectNode.gameObject);
        }

        _EnhanceUpController._coinObj[1].SetActive(true);
        _EnhanceUpController._coinObj[0].transform.localPosition = new Vector2(-122, -20);
        // 0 means no tab has been chosen yet, so the first element is used; a tab chosen earlier
        // is kept when the page reopens.
        this.CurrentResource = CurrentResource != 0 ? CurrentResource : 1;
        TabButtons.ForEach(c => c.IsOnWithoutDispatchEvent = false);
        TabButtons[CurrentResource - 1].IsOnWithoutDispatchEvent = true;
        PlayerDB playerDB = EnhanceUpData.SelectPlayer;
        ResetItem();

        UpdatelCalculate();
    }

    public override void UpdateInfo(int nType) {
        CurrentResource = nType;
        ResetItem();
        UpdatelCalculate();
    }

    public void ResetItem() {
        PlayerDB playerDB = EnhanceUpData.SelectPlayer;
        // With no player the slider range collapses to 0..0, leaving nothing to buy.
        if (playerDB == null) {
            _EnhanceUpController._Slider.maxValue = 0;
            _EnhanceUpController._Slider.minValue = 0;
            return;
        }
        // The item count counts directly as exp, raised by half and floored for the matching
        // material, e.g. 101 becomes 151. GetLevelByExp on that plus the current exp gives the
        // reachable level, so going from level 10 to 13 makes the slider range 0 to 3.
        int extraExp = PBDatas.UserData.GetEnhanceFoodItemNum(CurrentResource);
        bool isExtraExp = (playerDB.Attribute == ResourceType);
        if (isExtraExp) {
            extraExp = Mathf.FloorToInt(extraExp * 1.5f);
        }
        int updateExp = extraExp + playerDB.Exp;
        // Only the icon for the player's own attribute is shown, fully opaque when the open tab
        // matches it and at half opacity otherwise.
        ExtraExpIcon.ForEach(c => c.SetActive(false));
        ExtraExpIcon[(int)playerDB.Attribute - 1].SetActive(true);
        ExtraExpIcon[(int)playerDB.Attribute - 1].GetComponent<CanvasGroup>().alpha = isExtraExp ? 1 : .5f;
        if (!IsFirst) {
            Animator anim = ExtraExpIcon[(int)playerDB.Attribute - 1].GetComponentInChildren<Animator>();
            if (anim) {
                anim.Play("Enhance_Up");
            }
            IsFirst = true;
        }
        int compareLevel = PBSettingsV3.Level.GetLevelByExp(playerDB.Born, updateExp, playerDB.Level);
        int plus = compareLevel - playerDB.Level;
        _EnhanceUpController._Slider.maxValue = plus;
        _EnhanceUpController._Slider.minValue = 0;
        _EnhanceUpController._Slider.value = 0;
        bool overLevel = playerDB.Level >= PBSettingsV3.Fixed.GetMaxBornLevel(playerDB.Born);
        _txtLV[0].text = "Lv" + playerDB.Level;
        _EnhanceUpController._costIcon.sprite = _EnhanceUpController._enhanceIcon[(int)this.ResourceType - 1];
        // Each material's count shows plainly when it covers the next level's exp and is wrapped
        // with string 1217 otherwise. For example, a need of 100 becomes 67 for the matching
        // material, so 60 items get wrapped. At the level cap the need is 0.
        for (int i = 0; i < _resourceTxt.Length; i++) {
            int enhanceNeedExp = !overLevel ? PBSettingsV3.Level.GetLevelAToBExp(EnhanceUpData.SelectPlayer.Born, EnhanceUpData.SelectPlayer.Level, EnhanceUpData.SelectPlayer.Level + 1) : 0;
            if ((int)EnhanceUpData.SelectPlayer.Attribute == i + 1) {
                enhanceNeedExp = Mathf.CeilToInt(enhanceNeedExp / 1.5f);
            }
            int result = PBDatas.UserData.GetEnhanceFoodItemNum(i + 1);
            _resourceTxt[i].text = result >= enhanceNeedExp ? result.ToString() : PBSettingsV3.String[1217].Msg.ExCombineString(result);
        }
        _EnhanceUpController._sliderTxt[0].text = PBSettingsV3.String[1203].Msg.ExCombineString(playerDB.Level);
        _EnhanceUpController._sliderTxt[1].text = PBSettingsV3.String[1203].Msg.ExCombineString(compareLevel);

    }

    public EnhanceUpPageType PageType {
        get {
            return EnhanceUpPageType.Enhance;
        }
    }
    public int CurrentResource {
        get;
        set;
    }

    public void GoEnhanceUp() {
        if (EnhanceUpData.SelectPlayer == null) { return; }
        if (GoEvolution) {
            (PBDatas.UIDatas.UI(SID.EvolutionController) as EvoUIData).EvoPid =
                EnhanceUpData.SelectPlayer.PlayerId;
            CoroutineV2.StartCoroutine(MainMenuController.ShowTheme(SID.EvolutionController, SID.EnhanceController));
        } else {
            CoroutineV2.StartCoroutine(Enhance());
        }
    }

    /// <summary>
    /// Reads the slider, so it follows ResetItem. The coin cost turns red when Money is short, and
    /// the same cost goes to UpdateEnhanceBtn.
    /// </summary>
    public void UpdatelCalculate() {
        PlayerDB playerDB = EnhanceUpData.SelectPlayer;
        int cost = GetCoinCost();

        if (playerDB != null) {
            _txtLV[1].text = (playerDB.Level + _EnhanceUpController._Slider.value).ToString();
            _EnhanceUpController._costTxt[0].text = GetCurrentCostExpByBar().ToString();
            if (PBDatas.UserData.Money >= cost) {
                _EnhanceUpController._costTxt[1].text = cost.ToString();
            } else {

                _EnhanceUpController._costTxt[1].text =
                    "<color=#ff3a3a>{1}</color>".ExCombineString(cost);
            }
        } else {
            _EnhanceUpController.Clear();
        }

        UpdateEnhanceBtn(cost);
    }

    /// <summary>
    /// After a full-slider enhance, tries the other elements in turn, with Yellow wrapping to Blue.
    /// It switches to the first tab whose material gives at least one more level. It returns false
    /// when none does or the loop comes back to the starting element.
    /// </summary>
    private bool EnoughtNextEnhance() {
        PlayerDB player = EnhanceUpData.SelectPlayer;
        if (player == null) { return false; }
        PlayerAttribute next = ResourceType;
        for (int i = 1; i <= 4; i++) {
            next = next != PlayerAttribute.Yellow ? next + 1 : PlayerAttribute.Blue;
            if (next == ResourceType) { return false; }
            int extraExp = PBDatas.UserData.GetEnhanceFoodItemNum((int)next);
            bool isExtraExp = EnhanceUpData.SelectPlayer.Attribute == next;
            if (isExtraExp) { extraExp = Mathf.FloorToInt(extraExp * 1.5f); }
            int updateExp = extraExp + player.Exp;
            int compareLevel = PBSettingsV3.Level.GetLevelByExp(player.Born, updateExp, player.Level);
            int plus = compareLevel - player.Level;
            bool overLevel = player.Level >= PBSettingsV3.Fixed.GetMaxBornLevel(player.Born);
            // The gain is worked out as in ResetItem; tabs that give no level, or a player at the
            // cap, are skipped.
            if (compareLevel == player.Level || overLevel || plus <= 0) { continue; }
            TabButtons.ForEach(c => c.IsOnWithoutDispatchEvent = false);
            // The chosen tab is set through IsOn, not the silent setter; when this returns true,
            // Enhance does not call ResetItem or UpdatelCalculate itself.
            TabButtons[(int)next - 1].IsOn = true;
            return true;
        }
        return false;
    }


    private PlayerAttribute ResourceType {
        get { return (PlayerAttribute)this.CurrentResource; }
    }
    /// <summary>
    /// The gap between GetExp for the target level and the current exp, times the Born cost ratio,
    /// rounded up; e.g. (500 - 200) × 0.5 = 150. When GetExp returns -1, the max level's value is
    /// used instead.
    /// </summary>
    public int GetCoinCost() {
        if (EnhanceUpData.SelectPlayer == null) {
            return 0;
        }
        PlayerDB playerDB = EnhanceUpData.SelectPlayer;
        int level = playerDB.Level + (int)_EnhanceUpController._Slider.value;
        int nextLevelExp = PBSettingsV3.Level.GetExp(playerDB.Born, level);
        if (nextLevelExp == -1) {
            nextLevelExp = PBSettingsV3.Level.GetExp(playerDB.Born, MaxLV);
        }
        double res = (nextLevelExp - playerDB.Exp) * PBSettingsV3.Level.GetEnhanceCostRatio(playerDB.Born);
        return Mathf.CeilToInt((float)res);
    }

    private int MaxLV {
        get {
            return PBSettingsV3.Fixed.GetMaxBornLevel(EnhanceUpData.SelectPlayer.Born);
        }
    }

    /// <summary>
    /// The same exp gap as GetCoinCost, divided by 1.5 and rounded up for the matching material,
    /// e.g. 301 becomes 201. It has no null check, and its callers only reach it with a player
    /// selected.
    /// </summary>
    private int GetCurrentCostExpByBar() {
        PlayerDB playerDB = EnhanceUpData.SelectPlayer;
        int barValue = (int)_EnhanceUpController._Slider.value;
        int nextLevelExp = PBSettingsV3.Level.GetExp(playerDB.Born, playerDB.Level + barValue);
        //超過等級上限的大師，就給他上限經驗
        if (nextLevelExp == -1) {
            nextLevelExp = PBSettingsV3.Level.GetExp(playerDB.Born, MaxLV);
        }
        int costExp = nextLevelExp - playerDB.Exp;
        if (EnhanceUpData.SelectPlayer.Attribute == ResourceType) {
            return Mathf.CeilToInt(costExp / 1.5f);
        }
        return Mathf.CeilToInt(costExp);
    }


    /// <summary>
    /// Set as the small player card's click handler after a successful enhance.
    /// </summary>
    private void CancelCardCallBack() {
        _EnhanceUpController._enhanceMain.CancelEaterCard();
    }

    /// <summary>
    /// The target level and GetFackData both read the slider before the request is sent, so they
    /// reflect the chosen position.
    /// </summary>
    public System.Collections.IEnumerator Enhance() {
        DebugEx.Log("SendRID125 : 強化");
        PlayerDB player = EnhanceUpData.SelectPlayer;
        if (player == null) {
            DebugEx.LogError("強化 EaterCard is Null");
            yield break;
        }

        string eaterPlayerId = player.PlayerId;
        float nextLV = player.Level + _EnhanceUpController._Slider.value;
        RID125Request req = new RID125Request(
            eaterPlayerId,
            (int)nextLV,
            (int)ResourceType,
            GetFackData()
        );

        yield return NetManager.Send(req);

        // A non-zero Status maps to one of three message ids, and any other code shows 1220.
        if (req.IsResultCorrect()) {
            if (req.Status == 0) {

                StartCoroutine(ShowEffect());
                StartCoroutine(ShowLightEffect(ResourceType));

                // The local record takes the new level and SelectPlayer is rebuilt from it, so
                // later lookups use the new values.
                PBDatas.PlayerData.ResetPlayerLevel(eaterPlayerId, (int)nextLV);
                EnhanceUpData.SelectPlayer = new PlayerDB(eaterPlayerId, PBDatas.PlayerData.AllPlayers[eaterPlayerId]);
                _EnhanceUpController._enhanceMain.UpdateEnhanceInfo();

                _EnhanceUpController._playerContainer.GetComponentInChildren<PlayerSmallCardV2>().ResetUI(EnhanceUpData.SelectPlayer);
                _EnhanceUpController._playerContainer.GetComponentInChildren<PlayerSmallCardV2>().ResetClickEvent(delegate() { CancelCardCallBack(); });

                ResourceManager.AddResourceItemsFromServer(req.Result);
                // The slider still holds the bought amount because ResetItem has not run yet.
                // Buying the full range tries another element's tab first.
                if (_EnhanceUpController._Slider.value == _EnhanceUpController._Slider.maxValue) {
                    if (!EnoughtNextEnhance()) {
                        ResetItem();
                        UpdatelCalculate();
                    }
                } else {
                    ResetItem();
                    UpdatelCalculate();
                }
            } else {
                int error = 0;
                switch (req.Status) {
                case (int)ResultComparison.RID125.EnhanceLevelError:
                    error = 1209;
                    break;
                case (int)ResultComparison.RID125.EnhanceLevelEqual:
                    error = 1210;
                    break;
                case (int)ResultComparison.RID125.CostTypeError:
                    error = 1212;
                    break;
                }
                if (error != 0) {
                    CommonMessage.createOkUI(PBSettingsV3.String[error].Msg);
                } else {
                    CommonMessage.createOkUI(PBSettingsV3.String[1220].Msg);
                }
            }
        }
    }

    /// <summary>
    /// Builds a Json array of two fixed numbers and a list with the negated exp and coin costs,
    /// e.g. 201 and 150 become -201 and -150.
    /// </summary>
    private Json GetFackData() {
        Json o = new Json();
        o.IsArray = true;
        o[0] = 215;
        o[1] = 0;
        Json c = new Json();
        PlayerDB playerDB = EnhanceUpData.SelectPlayer;
        int level = (int)_EnhanceUpController._Slider.value + EnhanceUpData.SelectPlayer.Level;
        int nextLevelExp = PBSettingsV3.Level.GetExp(playerDB.Born, playerDB.Level + level);
        int plusExp = GetCurrentCostExpByBar() * -1;
        int plusMoney = GetCoinCost() * -1;
        string expJson = "[" + 27 + ",[" + (int)this.ResourceType + "," + plusExp + "]]";
        string moneyJson = "[" + 2 + "," + plusMoney + "]";
        string fackData = "[" + expJson + "," + moneyJson + "]";
        o[2] = Json.Parse(fackData);

        return o;
    }

    /// <summary>
    /// The sound plays 0.6 s in, and the effect is destroyed after 2 s in total.
    /// </summary>
    private System.Collections.IEnumerator ShowEffect() {
        GameObject effect = null;
        effect = EffectSuccessContainer.ExAddChild(EffectSuccess);
        effect.name = "EffectSuccess";
        EffectSuccessContainer.transform.localPosition = new Vector2(0, -195);
        yield return new WaitForSeconds(0.6f);
        PBAudio.Play(AudioID.EnhanceGrant);
        yield return new WaitForSeconds(1.4f);
        if (effect != null) {
            Destroy(effect);
        }

    }

    /// <summary>
    /// Starts on the used material's tab and curves through a point set by the element, e.g.
    /// element 2 gives x = -300 + 160 = -140, then ends at (-252, 305) and is destroyed.
    /// </summary>
    private System.Collections.IEnumerator ShowLightEffect(PlayerAttribute resourceType) {
        GameObject effect = TabButtons[((int)resourceType - 1)].gameObject.transform.parent.gameObject.ExAddChild(EffectLight);
        effect.name = "EffectLight";
        List<System.Collections.IEnumerator> routines = new List<System.Collections.IEnumerator>();
        effect.transform.localPosition = TabButtons[((int)resourceType - 1)].transform.localPosition;
        yield return new WaitForSeconds(0.2f);
        int xx = (int)resourceType * 80;
        effect.transform.DOPath(new Vector3[] { new Vector2(-300 + xx, 100), new Vector3(-252, 305) }, 0.3f, PathType.CatmullRom, PathMode.Full3D);
        yield return new WaitForSeconds(0.3f);
        if (effect != null) {
            Destroy(effect);
        }
    }

}
