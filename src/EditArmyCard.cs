/*
 * A single row in the army list. It shows the army's small card, the in-use, selected and
 * go-replace labels, and bonus icons for how well the army matches the hero. SetData fills the row
 * and redirects the small card's click and long-press to this card. OnClick calls the optional
 * clickChange with the tech ID, plays a sound and dispatches CLICK_ARMY_ITEM with the ID and
 * bDefault, which EditArmy handles.
 */
using System;
using UnityEngine;

using Common.Audio;
using Common.Players;
using Assets.Common.Scripts.Datas.UIData;
using Assets.Common.Scripts.Event;
using EditDataEvent = Assets.Common.Scripts.Event.EditDataEvent;

/// <summary>
/// 部隊、士官卡片
/// </summary>
public class EditArmyCard : MonoBehaviour {


    #region 欄位

    /// <summary>
    /// Optional handler, set at the end of SetData and called with the tech ID alone.
    /// </summary>
    Action<object[]> _cilckChange;

    /// <summary>
    /// True when this card's army is the one assigned to the slot being edited.
    /// </summary>
    private bool _usingflag;
    /// <summary>
    /// 使用中標籤
    /// </summary> UsingLabel 
    [HeavyDutyInspector.Comment("使用中標籤", HeavyDutyInspector.CommentType.Info)]
    public GameObject UsingLabel;
    /// <summary>
    /// 選取中標籤
    /// </summary> 
    [HeavyDutyInspector.Comment("選取中標籤", HeavyDutyInspector.CommentType.Info)]
    public GameObject SelectLabel;
    ///  <summary>
    /// 前往更換標籤 
    /// </summary>
    [HeavyDutyInspector.Comment("前往更換標籤 ", HeavyDutyInspector.CommentType.Info)]
    public GameObject ReplaceLable;
    ///  <summary>
    /// 部隊位置
    /// </summary>
    [HeavyDutyInspector.Comment("部隊位置", HeavyDutyInspector.CommentType.Info)]
    public GameObject ArmyPoint;

    ///  <summary>
    /// 部隊和英雄是否有加成的Icon
    /// </summary>
    [HeavyDutyInspector.Comment("部隊和英雄是否有加成的Icon", HeavyDutyInspector.CommentType.Info)]
    public GameObject[] Addition;


    private EditUIData _data;


    #endregion

    #region UI 按鈕事件



    /// <summary>
    /// Does nothing until SetData has supplied the data.
    /// </summary>
    public void OnClick(bool bDefault = false) {
        if (_data == null) {
            return;
        }
        if (_cilckChange != null) {
            _cilckChange(new object[] { TecID });

        }
        PBAudio.Play(AudioID.Click2);

        _data.EditEvent.DispatchCallback(
            EditDataEvent.EditDataType.CLICK_ARMY_ITEM, TecID, bDefault);

    }

    public void OnClickCallBack() {
        OnClick();
    }

    public void OnLongPress() {
        if (_data == null || Army == null) { return; }

        // The hero is passed so the enlarged card can show it; it may be null when SetData got no
        // hero.
        Army.AddBigCardObj(MainControl.NowCanvas, new object[] { Hero });

    }

    #endregion

    #region UI 介面處理

    /// <summary>
    /// 部隊資料
    /// </summary>
    PlayerNewArmy Army { get; set; }
    PlayerDB Hero { get; set; }

    /// <summary>
    /// 部隊(科技)ID
    /// </summary>
    public int TecID {
        get;
        private set;
    }

    /// <summary>
    /// A row may be reused, so an existing PlayerSmallCardV2 under ArmyPoint is refreshed instead
    /// of being created again.
    /// </summary>
    public void SetData(
        PlayerNewArmy army, EditUIData data,
        int nFocusID, Action<object[]> clickChange = null, PlayerDB hero = null) {
        TecID = army.TecID;
        _data = data;
        Army = army;
        Hero = hero;

        /*加載或更新舊預製物件*/

        PlayerSmallCardV2 _playerCard = ArmyPoint.GetComponentInChildren<PlayerSmallCardV2>();
        if (_playerCard == null) {
            _playerCard = army.AddSmallCardObj(ArmyPoint).GetComponent<PlayerSmallCardV2>();
        }
        else {
            _playerCard.ResetUI(army);
        }

        // Rebinding the handlers makes a reused small card call this card, not the data it held
        // before.
        _playerCard.ResetClickEvent(OnClickCallBack);
        _playerCard.ResetLongPressDownEvent(OnLongPress);


        int old_id = (int)_data.TempTeamDats.TecId[_data.ChangeIndex];

        _usingflag= (old_id == TecID ? true : false);

        UsingLabel.SetActive(_usingflag);
        if (ReplaceLable) { 
			ReplaceLable.SetActive(false);
		}

        Select = false;
        // A card is marked only when it is both the focus ID and the pending choice: Select if it
        // is in use, otherwise the replace label, as updataInfo does.
        if (TecID == nFocusID && TecID == data.TempTeamDats.OnClickTempChangeTecID) {
            if (_usingflag) {
                Select = true;
            }
            else {
                ReplaceLable.SetActive(true);
            }
        }

        if (Addition != null) { 
			Addition.ForEach(c => c.SetActive(false));
		}

        if (hero != null && Addition != null) {
            // All → Addition[1], and a single attribute or position match → Addition[0], the same
            // index rule as EditArmy's match count.
            HeroArmyMatchType _type = army.GetMatchScoreWithHero(hero.Attribute, hero.Sep);
            if (_type == HeroArmyMatchType.All) {
                Addition[1].SetActive(true);
            }
            else if (_type == HeroArmyMatchType.Attribute
                || _type == HeroArmyMatchType.Sep) {
                Addition[0].SetActive(true);
            }
        }
        _cilckChange = clickChange;
    }

    #endregion

    #region 外觀顯示相關
    
    /// <summary>
    /// 實作Select的控制
    /// </summary>
    public bool Select {
        // Write-only: the value just shows or hides SelectLabel.
        set {
            if (value) {
                SelectLabel.SetActive(true);
            }
            else {
                SelectLabel.SetActive(false);
            }
        }
    }
    #endregion

}
