/*
 * Runs the treasure grant step for the player held in the grant UI data. The user picks an ability
 * item type by tab, chooses an amount on a shared slider and sends it to the server. ResetItem
 * sets the slider range from the items owned and the player's cap. UpdatelCalculate and
 * UpdateGrantInfo refresh the preview and button states when the value moves, and Grant posts the
 * request, applies the result locally and starts the effect coroutine. The widgets live on
 * GrantUpPanel, which forwards slider and grant-button events here, and every method reads the
 * chosen type from CurrentResource through ResourceType.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cyrevio.UI;
using Assets.Common.Scripts.Datas.UIData;
using Common.Data;
using static Common.Data.PBDatas;
using Common.Players;
using DG.Tweening;
using Engine;
using Engine.AudioV2;
using Engine.Net;
using Engine.Resource;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;
using DebugModels;

public class GrantSliderPage : MonoBehaviour {

    [Comment("資源不足提示區", CommentType.Info)]
    public Text _notEnoughtTxt;

    [Comment("選擇最大按鈕", CommentType.Info)]
    public Button ChoseMaxBtn;

    [Comment("授予按鈕", CommentType.Info)]
    public Button GoGrantBtn;

    [Comment("授予", CommentType.Info)]
    public GrantUpPanel _GrantChose;

    [Comment("resource Text", CommentType.Info)]
    public Text[] _resourceTxt;

    [Comment("文字上方", CommentType.Info)]
    public Text[] _txtAttribute;

    GameObject _effectShowing;

    [Comment("特效容器", CommentType.Info)]
    public GameObject effectContainer;

    [Comment("使用特效", CommentType.Info)]
    public GameObject UseEffect;

    [Comment("光球特效", CommentType.Info)]
    public GameObject LightEffect;

    [Comment("贈與音效", CommentType.Info)]
    public AudioClip GiveSound;

    /// <summary>
    /// Handle of the running ShowUseEffect coroutine, kept so RemoveEffect can stop it before
    /// clearing the effect container.
    /// </summary>
    IEnumerator _effectRoutine;

    [Comment("強化武將MaxIcon", CommentType.Info)]
    public GameObject _eaterCardMaxIcon;


    public void Initial()
    {
        // A zero CurrentResource, the int default before any tab is chosen, becomes 1. The code
        // indexes arrays with the type minus one, so 0 would give index -1.
        CurrentResource = (CurrentResource == 0) ? 1 : CurrentResource;

        // ResetItem sets the slider range and puts the value back to 0 before UpdatelCalculate
        // reads the slider.
        ResetItem();
        UpdatelCalculate();
    }

    public void Show()
    {

        // All tabs are switched off through the no-dispatch setter, and then only the first tab is
        // turned on through IsOn.
        ArrayExtension.ForEach(_GrantChose.FoodTabBtn, c => { c.IsOnWithoutDispatchEvent = false; });
        _GrantChose.FoodTabBtn[0].IsOn = true;
        gameObject.SetActive(true);
    }


    public void Hide()
    {
        // Stops any running grant effect and clears its spawned objects before the page is hidden.
        RemoveEffect();
        gameObject.SetActive(false);
    }

    public void UpdateInfo(int nType)
    {
        CurrentResource = nType;
        // Type values start at 1, so type 2 picks _itemUpIcon[1].
        _GrantChose.mainAttributeImg.sprite = _GrantChose._itemUpIcon[nType - 1];

        ResetItem();
        UpdatelCalculate();
    }


    /// <summary>
    /// 找出被強化武將的素質
    /// </summary>
    public void ResetItem()
    {
        PlayerDB player = GrantData.SelectPlayer;
        if (player == null)
        {            
            // With no selected player the page shows placeholders instead of stats and a slider
            // range.
            ClearInfo();
            return;
        }
        
        UpdateAttributeBar();

        int maxEnchance = GrantData.GetMaxGrant(player, ResourceType);
        int haveCount = Common.Data.PBDatas.UserData.GetItemUpNum((int)ResourceType);
        // upLimit is the lower of what the owned items could reach and the cap. With 10 already
        // granted and 5 items owned, a cap of 12 gives upLimit 12 and a slider range of 2, while a
        // cap of 30 gives 15 and a range of 5.
        int upLimit = (GetPlayerEnhanceAttribute + haveCount < maxEnchance) ? (GetPlayerEnhanceAttribute + haveCount) : maxEnchance;
        // If the granted amount is already above the cap, the difference is negative and the range
        // is clamped to 0.
        _GrantChose._Slider.maxValue = (upLimit - GetPlayerEnhanceAttribute) >= 0 ? (upLimit - GetPlayerEnhanceAttribute) : 0;
        _GrantChose._Slider.minValue = 0;
        // Every reset starts the slider at 0, and UpdateGrantInfo reads this to show the
        // choose-max button instead of the grant button.
        _GrantChose._Slider.value = 0;


        _txtAttribute[0].text = GetAttributeName(ResourceType) + GetPlayerAttribute;


        _GrantChose._costIcon.sprite = _GrantChose._itemUpIcon[(int)ResourceType - 1];
        _GrantChose._costIcon.gameObject.SetActive(true);

        _GrantChose._sliderTxt[0].text = GetPlayerEnhanceAttribute.ToString();
        // The right label shows the reachable total, or Max once the granted amount has met the
        // cap.
        _GrantChose._sliderTxt[1].text = (maxEnchance > GetPlayerEnhanceAttribute) ? upLimit.ToString() : "Max";


        int i;
        // Counts for all types are refreshed, with type id equal to index plus one. A count of
        // zero or below is formatted into a configured message instead of being shown as a number.
        for (i = 0; i < _resourceTxt.Length; i++)
        {
            int num = Common.Data.PBDatas.UserData.GetItemUpNum(i + 1);
            _resourceTxt[i].text = (num <= 0) ? StringExtension.ExCombineString(Common.Settings.PBSettingsV3.String[1217].Msg, num) : num.ToString();
        }
    }


    /// <summary>
    /// 更新BAR
    /// </summary>
    public void UpdateAttributeBar()
    {
        PlayerDB player = GrantData.SelectPlayer;
        // Each bar is set up for its own ability from the same player record. ResetItem calls this
        // only after it has checked that the player is not null.
        _GrantChose._EnhanceBarInfos[0].InitialHP(player);
        _GrantChose._EnhanceBarInfos[1].InitialATK(player);
        _GrantChose._EnhanceBarInfos[2].InitialDEF(player);
    }


    /// <summary>
    /// 清除物品顯示內容
    /// </summary>
    public void ClearInfo()
    {
        _GrantChose._Slider.maxValue = 0;
        _GrantChose._Slider.minValue = 0;
        ArrayExtension.ForEach(_txtAttribute, c => { c.text = "--"; });


        _GrantChose._costIcon.gameObject.SetActive(false);

        ArrayExtension.ForEach(_GrantChose._sliderTxt, c => { c.text = string.Empty; });
        ArrayExtension.ForEach(_GrantChose._costTxt, c => c.text = "0");

        // Button states are refreshed after the texts so they match an empty selection, and then
        // any running effect is removed.
        UpdateGrantInfo();
        RemoveEffect();
    }



    /// <summary>
    /// Returns the one-character label for Hp, Atk or Def, used in the attribute line and the
    /// effect tip. Any other value gives an empty string.
    /// </summary>
    string GetAttributeName(PlayerAbility type)
    {
        if (type == PlayerAbility.Hp)
            return "兵";
        else if (type == PlayerAbility.Atk)
            return "攻";
        else if (type == PlayerAbility.Def)
            return "防";

        return string.Empty;
    }

    /// <summary>
    /// Base stat of the selected player for the current type. It returns 0 when there is no player,
    /// and also returns 0 and logs when the type does not match.
    /// </summary>
    int GetPlayerAttribute
    {
        get
        {
            PlayerDB player = GrantData.SelectPlayer;
            if (player == null)
                return 0;

            if (ResourceType == PlayerAbility.Hp)
                return player.Hp;
            else if (ResourceType == PlayerAbility.Atk)
                return player.Atk;
            else if (ResourceType == PlayerAbility.Def)
                return player.Def;

            DebugEx.Log("Err 寶物授予不存在的數值ID", (int)ResourceType);
            return 0;
        }
    }



    /// <summary>
    /// Amount already granted to the selected player for the current type. The slider limits, the
    /// Max label and the capped state are all measured against it.
    /// </summary>
    public int GetPlayerEnhanceAttribute
    {
        get
        {
            PlayerDB player = GrantData.SelectPlayer;

            if (ResourceType == PlayerAbility.Hp)
                return player.EnhanceHp;
            else if (ResourceType == PlayerAbility.Atk)
                return player.EnhanceAtk;
            else if (ResourceType == PlayerAbility.Def)
                return player.EnhanceDef;

            DebugEx.Log("Err 寶物授予已加總數值 不存在的數值ID", (int)ResourceType);
            return 0;
        }
    }


    /// <summary>
    /// Same lookup for an explicit type, used by EnoughtNextEnhance to inspect types other than the
    /// current one.
    /// </summary>
    public int GetPlayerEnhanceAttributeByType(PlayerAbility type)
    {
        PlayerDB player = GrantData.SelectPlayer;


        if (type == PlayerAbility.Hp)
            return player.EnhanceHp;
        else if (type == PlayerAbility.Atk)
            return player.EnhanceAtk;
        else if (type == PlayerAbility.Def)
            return player.EnhanceDef;

        DebugEx.Log("Err 寶物授予已加總數值 不存在的數值ID", (int)type);
        return 0;
    }



    /// <summary>
    /// Selected ability type as its integer value, set by Initial and UpdateInfo.
    /// </summary>
    public int CurrentResource
    {
        get;
        set;
    }



    /// <summary>
    /// Server HandAction
    /// 寶物強化
    /// </summary>
    public void GoGrant()
    {
        // Grant has to run as a coroutine because it waits on the network send.
        CoroutineV2.StartCoroutine(Grant());
    }

    GrantUIData GrantData
    {
        get
        {
            // Looked up from the shared UI data registry on every access, so each read goes
            // through the registry for SelectPlayer.
            return (GrantUIData)Common.Data.PBDatas.UIDatas.UI(SID.GrantController);
        }
    }


    /// <summary>
    /// 重新計算
    /// </summary>
    public void UpdatelCalculate()
    {
        PlayerDB player = GrantData.SelectPlayer;
        // Button states are refreshed before the null check, so they update even when there is no
        // player.
        UpdateGrantInfo();
        if (player == null)
            return;


        int maxEnchance = GrantData.GetMaxGrant(player, ResourceType);
        // Preview of the stat after granting: slider 5 on a base of 120 shows 125. The cost label
        // shows the slider value itself as the item count.
        _txtAttribute[1].text = (_GrantChose._Slider.value + GetPlayerAttribute).ToString();
        _GrantChose._costTxt[0].text = _GrantChose._Slider.value.ToString();
    }


    PlayerAbility ResourceType
    {
        get
        {
            // Casts CurrentResource straight to the enum, so the int and the enum values have to
            // line up.
            return (PlayerAbility)CurrentResource;
        }
    }


    /// <summary>
    /// Server HandAction
    /// 寶物強化
    /// </summary>
    public IEnumerator Grant()
    {
        DebugEx.Log("SendRID126 : 寶物授予");
        PlayerDB player = GrantData.SelectPlayer;
        // Nothing is sent when there is no player or the amount is zero; both cases only log.
        if (player == null)
        {
            DebugEx.LogError("EaterCard is Null");
            yield break;
        }

        if (_GrantChose._Slider.value <= 0)
        {
            DebugEx.LogError("尚未選取寶物數量");
            yield break;
        }

        string eaterPlayerId = player.PlayerId;
        // The slider value is a float and is truncated to int for the request.
        float cost = _GrantChose._Slider.value;
        RID126Request req = new RID126Request(eaterPlayerId, (int)ResourceType,(int) cost, GetFackData());
        yield return NetManager.Send(req);

        // If IsResultCorrect is false, nothing is shown or changed.
        if (req.IsResultCorrect())
        {
            if (req.Status == 0)
            {
                // Items returned by the server are applied first. The local ability is then raised
                // by the slider amount, and SelectPlayer is rebuilt from the updated AllPlayers
                // entry so the getters read the new totals.
                IResourceItem[] uesdItem = ResourceManager.AddResourceItemsFromServer(req.Result);
                Common.Data.PBDatas.PlayerData.AddPlayerAbility(eaterPlayerId, ResourceType, (int)_GrantChose._Slider.value);
                GrantData.SelectPlayer = new PlayerDB(eaterPlayerId, PlayerData.AllPlayers[eaterPlayerId]);
                // The routine is kept in _effectRoutine so Hide or ClearInfo can stop it.
                _effectRoutine = ShowUseEffect((int)cost, ResourceType);
                StartCoroutine(_effectRoutine);

                // When the whole available range was spent, EnoughtNextEnhance may switch to
                // another type's tab, and the local refresh runs only if it does not. A partial
                // grant always refreshes the current type.
                if (_GrantChose._Slider.value == _GrantChose._Slider.maxValue)
                {
                    if (!EnoughtNextEnhance())
                    {
                        ResetItem();
                        UpdatelCalculate();
                    }
                }
                else
                {
                    ResetItem();
                    UpdatelCalculate();
                }


            }
            else
            {
                // Statuses 11, 12 and 13 map to their own message ids, and any other non-zero
                // status uses the default message.
                int error = 16004;
                switch (req.Status)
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

                CommonMessage.createOkUI(Common.Settings.PBSettingsV3.String[error].Msg, null, string.Empty, string.Empty);
            }

        }
    }

    /// <summary>
    /// 沒有資源 預設為Hp
    /// </summary>
    bool EnoughtNextEnhance()
    {
        PlayerDB player = GrantData.SelectPlayer;

        if (player == null)
            return false;

        // Walks the cycle Hp, Atk, Def, Hp, starting after the current type; the default branch
        // covers Def and any other value. From Atk it checks Def, then Hp, then arrives back at
        // Atk and returns false.
        PlayerAbility nextResource = ResourceType;
        for (int i = 1; i <= 3; i++)
        {

            switch (nextResource)
            {
                case PlayerAbility.Hp: nextResource = PlayerAbility.Atk; break;
                case PlayerAbility.Atk: nextResource = PlayerAbility.Def; break;
                default: nextResource = PlayerAbility.Hp; break;
            }

            if (nextResource == ResourceType)
                return false;
            int itemHaveCount = Common.Data.PBDatas.UserData.GetItemUpNum((int)nextResource);
            int maxEnchance = GrantData.GetMaxGrant(player, nextResource);
            // The first type below its cap with at least one item wins. All tabs are cleared
            // silently, and that type's tab, at index type minus one, is set through IsOn.
            if (GetPlayerEnhanceAttributeByType(nextResource) < maxEnchance && itemHaveCount > 0)
            {
                ArrayExtension.ForEach(_GrantChose.FoodTabBtn, c => { c.IsOnWithoutDispatchEvent = false; });
                _GrantChose.FoodTabBtn[(int)nextResource - 1].IsOn = true;
                return true;

            }
        }

        return false;
    }


    IEnumerator ShowUseEffect(int num, PlayerAbility effectType)
    {

        // The light orb is created under the tab for the granted type and then moved under
        // effectContainer so RemoveEffect can clear it.
        GameObject effectLight = _GrantChose.FoodTabBtn[(int)effectType - 1].gameObject.ExAddChild(LightEffect, null, true);
        effectLight.transform.SetParent(effectContainer.transform);

        yield return new WaitForSeconds(0.20f);
        // The path start shifts 80 units along x per type value. Type 2 starts at (-140, 100) and
        // ends at (-252, 305) after 0.3 seconds.
        int xx = (int)ResourceType * 80;
        effectLight.transform.DOPath(new Vector3[] { new Vector2(-300 + xx, 100), new Vector3(-252, 305) }, 0.3f, PathType.CatmullRom, PathMode.Full3D, 10);
        AudioManagerV2.Play(GiveSound, AudioKind.Sound);


        GameObject effect = effectContainer.gameObject.ExAddChild(UseEffect, null, true);
        GameObject tip = effect.transform.FindChild("Container/Tip0").gameObject;
        Text txt = tip.transform.ExBindComponent<Text>("Text");
        txt.gameObject.SetActive(true);
        // The tip reads, for example, "攻 + 5" for five Atk items.
        txt.text = GetAttributeName(effectType) + " + " + num.ToString();


        effect.SetActive(true);
        yield return new WaitForSeconds(0.60f);
        Common.Audio.PBAudio.Play(AudioID.EnhanceGrant);

        yield return new WaitForSeconds(1.40f);
        // The whole sequence takes about 2.2 seconds. Unity's == null is true for destroyed
        // objects, so objects that are already gone are skipped.
        if (effect != null)
            UnityEngine.Object.Destroy(effect);
        if (effectLight != null)
            UnityEngine.Object.Destroy(effectLight);
    }

    void RemoveEffect()
    {
        if (_effectRoutine != null)
            StopCoroutine(_effectRoutine);

        // Every child of the container is removed, including effects whose coroutine was stopped
        // midway.
        effectContainer.ExRemoveAllChildren();
    }



    /// <summary>
    /// 切換升級類別 為糧食 黃金 元素
    /// </summary>
    public void ClickItem(TabButton btn)
    {
        // Tab buttons are named Button followed by the type number, so Button2 yields 2 and
        // selects type 2. int.Parse throws if what remains is not a number.
        string name = btn.name.Replace("Button", string.Empty);
        int type = int.Parse(name);
        UpdateInfo(type);
    }


    /// <summary>
    /// 假訊息
    /// </summary>
    Json GetFackData()
    {
        // Builds the JSON array [215, 0, [[28, [type, -amount]]]] that goes with the request. With
        // type 3 and a slider value of 5, the last element is [[28,[3,-5]]].
        Json json = new Json();
        json.IsArray = true;
        json[0] = (Json)215;
        json[1] = (Json)0;

        Json assets = new Json();
        float yoo = _GrantChose._Slider.value * -1;
        json[2] = Json.Parse("[[" + 28 + ",[" + (int)ResourceType + "," + yoo + "]]]");

        return json;
    }



    public void UpdateGrantInfo()
    {
        PlayerAbility Type = (PlayerAbility)CurrentResource;
        // Count of items owned for the current type.
        int itemHaveCount = Common.Data.PBDatas.UserData.GetItemUpNum(CurrentResource);

  


        if (GrantData.SelectPlayer != null)
        {
            int maxEnchance = GrantData.GetMaxGrant(GrantData.SelectPlayer, ResourceType);
            // True once the granted amount reaches the cap, whatever the item count.
            bool isEnhanceMax = GetPlayerEnhanceAttribute >= maxEnchance;

            // Only one of the two buttons is visible: choose-max when the slider is at 0, grant
            // when it is above 0.
            ChoseMaxBtn.gameObject.SetActive(_GrantChose._Slider.value == 0);
            GoGrantBtn.gameObject.SetActive(_GrantChose._Slider.value > 0);
            // With no items and no cap reached, the not-enough message shows and every control is
            // locked.
            if (itemHaveCount == 0 && !isEnhanceMax)
            {
                _notEnoughtTxt.text = Common.Settings.PBSettingsV3.String[1329].Msg;
                ArrayExtension.ForEach(_GrantChose._barPlusBtn, c => c.interactable = false);
                _GrantChose._coinObj[0].SetActive(false);
                _GrantChose._Slider.handleRect.GetComponent<Button>().interactable = false;
                _eaterCardMaxIcon.SetActive(false);
                GoGrantBtn.interactable = false;
                ChoseMaxBtn.interactable = false;
            }
            else
            {

                // Otherwise the capped message shows at the cap. Grant is enabled for a non-zero
                // amount below the cap, and choose-max only at zero below the cap.
                _notEnoughtTxt.text = (isEnhanceMax) ? Common.Settings.PBSettingsV3.String[1328].Msg : string.Empty;
                if (_GrantChose._Slider.value == 0 && !isEnhanceMax)
                {
                    GoGrantBtn.interactable = false;
                    ChoseMaxBtn.interactable = true;
                }
                else
                {
                    GoGrantBtn.interactable = !isEnhanceMax;
                    ChoseMaxBtn.interactable = false;
                }
                // Minus works above 0, plus below the slider maximum.
                _GrantChose._barPlusBtn[0].interactable = (_GrantChose._Slider.value > 0);
                _GrantChose._barPlusBtn[1].interactable = (_GrantChose._Slider.value < _GrantChose._Slider.maxValue);

                _GrantChose._coinObj[0].SetActive(!isEnhanceMax);
                _GrantChose._Slider.handleRect.GetComponent<Button>().interactable = !isEnhanceMax;
                _eaterCardMaxIcon.SetActive(isEnhanceMax);
            }
        }
        else
        {
            // With no player, both buttons are hidden and the adjust controls are locked.
            _notEnoughtTxt.text = string.Empty;
            GoGrantBtn.gameObject.SetActive(false);
            ArrayExtension.ForEach(_GrantChose._barPlusBtn, c => c.interactable = false);
            _GrantChose._Slider.handleRect.GetComponent<Button>().interactable = false;
            _GrantChose._coinObj[0].SetActive(true);
            _eaterCardMaxIcon.SetActive(false);
            ChoseMaxBtn.gameObject.SetActive(false);
        }
    }
}
