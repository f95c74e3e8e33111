/*
 * Base for the enhance screen panels. It shows or hides its object and turns a tab button's name
 * into a number for UpdateInfo. It also sets the enhance, evolution and choose-max buttons from
 * the selected player and the shared slider on _EnhanceUpController. The selected player is read
 * fresh from the EnhanceController UI data on every access, so each panel sees the same choice.
 * Show runs Initial before activating the object, and subclasses override Initial, UpdateInfo and
 * Hide to fill in their own content.
 */
using HeavyDutyInspector;
using UnityEngine;
using Common.Settings;
using Common.Resource;
using Common.Data;
using Common.Players;
using Engine.Resource;
using UnityEngine.UI;
using Common.Audio;
using Assets.Common.Scripts.Datas.UIData;
using Cyrevio.UI;
using System;

public class AttributeInfo : MonoBehaviour {
    [Comment("強化授予控制器", CommentType.Info)]
    public EnhanceUpController _EnhanceUpController;
    [Comment("更換英雄 & 前往轉生文字", CommentType.Info)]
    public Text _txtGoChange;
    [Comment("素材區塊", CommentType.Info)]
    public GameObject _ResourceObj;
    [Comment("選單頁面TabGroup", CommentType.Info)]
    public TabButton[] TabButtons;
    [Comment("resource Text", CommentType.Info)]
    public Text[] _resourceTxt;
    public void Show() {
        Initial();
        gameObject.SetActive(true);
    }

    public virtual void Hide() {
        gameObject.SetActive(false);
    }

    public virtual void Initial() {}
    /// <summary>
    /// 能不能往轉生走進去
    /// </summary>
    protected bool GoEvolution {
        get {
            PlayerDB player = EnhanceUpData.SelectPlayer;
            return player.Level >= PBSettingsV3.Fixed.GetMaxBornLevel(player.Born);
        }
    }

    /// <summary>
    /// cost is the coin price from GetCoinCost, and callers that omit it compare Money with 0. The
    /// slider buttons are enabled first, and each case below then narrows them down.
    /// </summary>
    protected void UpdateEnhanceBtn(int cost = 0) {
        _EnhanceUpController.SetSliderBtnEnable(true);
        // With no player every control is locked and the hint is cleared; only the enhance button
        // stays visible, and it is disabled.
        if (EnhanceUpData.SelectPlayer == null) {
            _EnhanceUpController._barPlusBtn.ForEach(c => {
                    c.interactable = false;
                });
            _EnhanceUpController._Slider.handleRect.GetComponent<Button>().interactable = false;
            _EnhanceUpController._enhanceBtn.interactable = false;
            _txtGoChange.text = string.Empty;
            _ResourceObj.SetActive(true);
            _EnhanceUpController._enhanceBtn.gameObject.SetActive(true);
            _EnhanceUpController._evolutionBtn.gameObject.SetActive(false);
            _EnhanceUpController.ChoseMaxBtn.gameObject.SetActive(false);
            return;
        }
        // The three conditions are disjoint, so at most one button shows: evolution at the level
        // cap, otherwise choose-max while the slider is at 0 and enhance once it is above 0.
        _EnhanceUpController._enhanceBtn.gameObject.SetActive(!GoEvolution && _EnhanceUpController._Slider.value > 0);
        _EnhanceUpController._evolutionBtn.gameObject.SetActive(GoEvolution);
        _EnhanceUpController.ChoseMaxBtn.gameObject.SetActive(!GoEvolution && _EnhanceUpController._Slider.value == 0);
        if (GoEvolution) {
            // check is true once Born has reached the evolution cap for the player's Star;
            // OnChangePlayer uses the same test to refuse opening evolution.
            bool check = EnhanceUpData.SelectPlayer.Born >= PBSettingsV3.Fixed.GetEvolutionMaxBornLv(EnhanceUpData.SelectPlayer.Star);
            _EnhanceUpController._enhanceBtn.interactable = !check;
            _EnhanceUpController._barPlusBtn.ForEach(c => {
                    c.interactable = false;
                });
            _EnhanceUpController.SetSliderBtnEnable(false);
            _txtGoChange.text = string.Empty;
            _ResourceObj.SetActive(true);
        } else {
            // maxValue 0 means the open material cannot buy even one level. The hint then shows
            // the exp needed for the next level, divided by 1.5 when the material matches the
            // player's attribute, the same discount ResetItem applies.
            if (_EnhanceUpController._Slider.maxValue == 0) {
                int requireExp = PBSettingsV3.Level.GetLevelAToBExp(EnhanceUpData.SelectPlayer.Born, EnhanceUpData.SelectPlayer.Level, EnhanceUpData.SelectPlayer.Level + 1);
                if ((int)EnhanceUpData.SelectPlayer.Attribute == _EnhanceUpController._EnhancePage.CurrentResource) {
                    requireExp = (requireExp / 1.5f).ExCeiling();
                }
                string temp = PBSettingsV3.String[1216].Msg;
                _txtGoChange.text = temp.ExCombineString(requireExp);
                _EnhanceUpController.SetSliderBtnEnable(false);
                _EnhanceUpController.ChoseMaxBtn.interactable = false;
            } else {
                _txtGoChange.text = string.Empty;
                _EnhanceUpController._Slider.handleRect.GetComponent<Button>().interactable = true;
                _EnhanceUpController.ChoseMaxBtn.interactable = true;
            }
            // The material block is visible only when at least one level can be bought.
            _ResourceObj.SetActive(_EnhanceUpController._Slider.maxValue > 0);
            bool canUp = PBDatas.UserData.Money >= cost;
            if (canUp) {
                _EnhanceUpController._enhanceBtn.interactable = _EnhanceUpController._Slider.value > 0;
            } else {
                _EnhanceUpController._enhanceBtn.interactable = false;
            }
            // Index 0 is enabled only above the slider's minimum of 0, and index 1 only below
            // maxValue.
            _EnhanceUpController._barPlusBtn[0].interactable = _EnhanceUpController._Slider.value > 0;
            _EnhanceUpController._barPlusBtn[1].interactable = _EnhanceUpController._Slider.value < _EnhanceUpController._Slider.maxValue;
        }
    }

    /// <summary>
    /// At the level cap this opens evolution for the selected player. It stops with a message while
    /// evolution is locked, and returns silently when Born is already at the cap for its Star.
    /// Below the cap it refreshes the enhance main view and hides the controller.
    /// </summary>
    public virtual void OnChangePlayer() {
        if (GoEvolution) {
            if (!EvolutionBtn.UnLockYet) {
                CommonMessage.createOkUI("等級不足, 尚未開放");
                return;
            }

            bool check = EnhanceUpData.SelectPlayer.Born >= PBSettingsV3.Fixed.GetEvolutionMaxBornLv(EnhanceUpData.SelectPlayer.Star);
            if (check) {
                return;
            }
            (PBDatas.UIDatas.UI(SID.EvolutionController) as EvoUIData).EvoPid
                = EnhanceUpData.SelectPlayer.PlayerId;
            CoroutineV2.StartCoroutine(MainMenuController.ShowTheme(SID.EvolutionController, SID.EnhanceController));
        } else {
            _EnhanceUpController._enhanceMain.ReUpdate();
            _EnhanceUpController.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Tab buttons must be named "Button" plus a number: "Button3" becomes 3 and goes to
    /// UpdateInfo. Any other text left in the name makes int.Parse throw.
    /// </summary>
    public void ClickItem(TabButton btn) {
        string type = btn.name.Replace("Button", string.Empty);
        int nType = int.Parse(type);
        UpdateInfo(nType);
    }

    public virtual void UpdateInfo(int nType) { }
    /// <summary>
    /// Looked up on every access instead of cached; the as-cast yields null if the stored entry is
    /// not an EnhanceUIData.
    /// </summary>
    protected EnhanceUIData EnhanceUpData {
        get {
            return PBDatas.UIDatas.UI(SID.EnhanceController) as EnhanceUIData;
        }
    }
}
