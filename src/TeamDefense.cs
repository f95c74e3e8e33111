/*
 * Builds a defense lineup panel from a prefab and places a list of PlayerDB into the HeroObj slots
 * by list index. Each slot moves through three display modes, HERO to DETAIL to CAPABILITY and
 * back to HERO. The panel also coordinates dragging: child TeamDefenseHeroObj slots send messages
 * upward, this class tracks the hovered slot, and on a drop it forwards the exchange request
 * further up. _lists and _ExtraInfolists must stay index-aligned, because display and drag code
 * read both by slot index. init has to run before any mode method, since those methods loop over
 * _lists.
 */
using static Common.Data.PBDatas;
using Common.Players;
using Engine.Net;
using HeavyDutyInspector;
using System;
using System.Collections;
using System.Collections.Generic;
using UniLinq;
using UnityEngine;
using UnityEngine.UI;
using Common.Audio;
using Common.Settings;

public class TeamDefense : MonoBehaviour
{
    [Comment("加成的數字訊息 輪播  1-3 右一->右三  4:中間,", CommentType.Info)]
    public GameObject[] ExtraNumObj;
    [Comment("詳細 + 英雄 按鈕文字", CommentType.Info)]
    public Text InfoBtnTxt;
    [Comment("詳細按鈕 + 屬性加成資訊 + CancelMask", CommentType.Info)]
    public GameObject OtherInfo;
    [Comment("點任意處切回Player資訊的Mask", CommentType.Info)]
    public GameObject CancelMask;
    [Comment("屬性加成資訊Bar", CommentType.Info)]
    public TeamDefenseExtraInfo ExtraInfoBar;
    [Comment("英雄物件", CommentType.Info)]
    public TeamDefenseHeroObj[] HeroObj;
    [Comment("被拖曳的英雄(半透明)", CommentType.Info)]
    public TeamDefenseHeroObj DragHero;

    /// <summary>
    /// One entry per _lists index, built by InitialExtraAttribute. It is rebuilt whenever _lists is
    /// replaced, so that slot i still reads entry i.
    /// </summary>
    List<ExtraAttributeStruct> _ExtraInfolists;
    List<PlayerDB> _lists;
    /// <summary>
    /// Holds the id of the slot under the dragged copy, or -1 when there is none. OnDragHitHero
    /// sets it, OnDragExitHero clears it, and a drop resets it.
    /// </summary>
    int _dragHitId = -1;
    bool _isDrag;
    bool _dragable;
    /// <summary>
    /// This flag only gates SetSelect. When it is false, selection frames are cleared but never
    /// set.
    /// </summary>
    bool _select;//是否需要雙方互相換位置 還是只需要 身體切換就好

    TeamDefenseShowPanel ShowInfoFlag { get; set; }
    public enum TeamDefenseShowPanel
    {
        HERO,
        DETAIL,
        CAPABILITY
    }
    /// <summary>
    /// Instantiates the panel and runs init at once. showInfo decides whether OtherInfo starts
    /// visible.
    /// </summary>
    public static GameObject addObject(GameObject parent, List<PlayerDB> lists, bool select = true, bool showInfo = true)
    {
        GameObject go = InstancePfObj(parent);
        go.transform.GetComponent<TeamDefense>().init(lists, select, showInfo);
        return go;
    }
    //任意開法
    public static GameObject PreLoadAddObject(GameObject parent, List<PlayerDB> lists, bool select = true, Action afterLaod = null)
    {
        GameObject go = InstancePfObj(parent);
        CoroutineV2.Single(go.transform.GetComponent<TeamDefense>().preInit(lists, select, () =>
        {
            if (afterLaod != null)
                afterLaod();
        })).Start();
        return go;
    }
    //只是載入PreFab 而已 --> instance 後射出
    private static GameObject InstancePfObj(GameObject parent)
    {
        GameObject prefab = Resources.Load("Team/Prefab/TeamDefensePf", typeof(GameObject)) as GameObject;
        GameObject go = parent.ExAddChild(prefab);
        return go;
    }
    void OnDisable()
    {
        CoroutineV2.StopCoroutinesBy(this);
    }
    /// <summary>
    /// Empties every slot position before placing dolls, so leftover children from the prefab are
    /// removed.
    /// </summary>
    IEnumerator preInit(List<PlayerDB> lists, bool select = true, Action afterLaod = null)
    {
        foreach (var item in HeroObj)
            item.Position.ExRemoveAllChildren();

        // List index i goes into HeroObj[i], as init places them.
        foreach (var item in lists)
            item.AddDollObj(HeroObj[lists.IndexOf(item)].Position);

        // init runs only on the frame after the dolls are added.
        yield return null;

        init(lists, select, true);

        if (afterLaod != null)
            afterLaod();
    }
    /// <summary>
    /// The order matters. Extras are computed from the new list before setDefense fills the slots,
    /// and ExtraInfoBar receives the same extras. DragHero stays hidden until a drag starts.
    /// </summary>
    void init(List<PlayerDB> lists, bool select = true, bool showInfo = true)
    {
        _select = select;
        _lists = lists;

        _ExtraInfolists = InitialExtraAttribute(_lists);
        SetInfo(showInfo);
        setDefense();
        ExtraInfoBar.UpdateInfo(_ExtraInfolists);
        DragHero.gameObject.SetActive(false);
    }


    // TeamDefenseShowPanel 過自動排版,開關都在這邊
    public void OnClickDetail()
    {
        // Each click advances the mode: HERO shows details, DETAIL shows capability, and
        // CAPABILITY returns to heroes through setDefense(true), which leaves every slot
        // unselected.
        switch (ShowInfoFlag)
        {
            case TeamDefenseShowPanel.HERO:
                ShowDefenseDetailInfo();
                break;
            case TeamDefenseShowPanel.DETAIL:
                ShowDefenseCapability();
                break;
            case TeamDefenseShowPanel.CAPABILITY:
                setDefense(true);
                break;
        }
        PBAudio.Play(AudioID.Click2);
    }
    public void OnClickCancel()
    {
        // The mask does nothing in HERO mode. Otherwise it advances exactly like the detail
        // button, so from DETAIL it moves on to CAPABILITY.
        if (ShowInfoFlag == TeamDefenseShowPanel.HERO)
        {
            return;
        }
        OnClickDetail();
    }
    //需要的屬性計算
    public static List<ExtraAttributeStruct> InitialExtraAttribute(List<PlayerDB> list)
    {
        List<ExtraAttributeStruct> ExtraInfolists = new List<ExtraAttributeStruct>();

        Dictionary<PlayerAttribute, int> PlayerAttributeCount = new Dictionary<PlayerAttribute, int>();
        PlayerAttributeCount[PlayerAttribute.Red] = list.Where(c => c.Attribute == PlayerAttribute.Red).Count();
        PlayerAttributeCount[PlayerAttribute.Blue] = list.Where(c => c.Attribute == PlayerAttribute.Blue).Count();
        PlayerAttributeCount[PlayerAttribute.Yellow] = list.Where(c => c.Attribute == PlayerAttribute.Yellow).Count();
        PlayerAttributeCount[PlayerAttribute.Green] = list.Where(c => c.Attribute == PlayerAttribute.Green).Count();
        for (int i = 0; i < list.Count; i++)
        {
            PlayerDB player = list[i];
            int other = PlayerAttributeCount[player.Attribute] <= 0 ? 0 : PlayerAttributeCount[player.Attribute] - 1;
            ExtraAttributeStruct extraStruct = new ExtraAttributeStruct(player, i, other);
            ExtraInfolists.Add(extraStruct);
        }

        return ExtraInfolists;
    }

    public void SetInfo(bool show)
    {
        OtherInfo.SetActive(show);
    }

    /// <summary>
    /// Clears every frame first, so at most one slot is ever selected. index must be a valid
    /// HeroObj index.
    /// </summary>
    public void SetSelect(int index)
    {
        DisableAllSelect();
        if (_select)
        {
            HeroObj[index].Select = true;
        }
    }


    /// <summary>
    /// Stores the flag and pushes it to each slot. A slot ignores OnDrag while its own flag is
    /// false.
    /// </summary>
    public void SetDragable(bool dragable)
    {
        _dragable = dragable;
        foreach (TeamDefenseHeroObj hero in HeroObj)
        {
            hero.SetDragable(dragable);
        }
    }


    //設定防守陣型
    void setDefense(bool bUnSelect = false)
    {
        ShowInfoFlag = TeamDefenseShowPanel.HERO;
        for (int i = 0; i < _lists.Count; i++)
        {
            if (i == 0 && !bUnSelect)
            {
                SetSelect(i);
            }
            HeroObj[i].SetHero(_lists[i], i);
        }

        CancelMask.SetActive(false);
        InfoBtnTxt.text = PBSettingsV3.String[1553].Msg;
    }


    //設定詳細資料
    public void ShowDefenseDetailInfo()
    {
        ShowInfoFlag = TeamDefenseShowPanel.DETAIL;
        // Slots holding a null player return early inside ShowDefanseHeroInfo and keep their hero
        // view.
        for (int i = 0; i < _lists.Count; i++)
        {
            HeroObj[i].ShowDefanseHeroInfo(_ExtraInfolists[i]);
        }

        CancelMask.SetActive(true);
        InfoBtnTxt.text = PBSettingsV3.String[1556].Msg;  //"收合";
    }

    public void ShowDefenseCapability()
    {
        ShowInfoFlag = TeamDefenseShowPanel.CAPABILITY;

        for (int i = 0; i < _lists.Count; i++)
        {
            HeroObj[i].ShowDefanseCapabilityInfo(_ExtraInfolists[i]);
        }

        CancelMask.SetActive(true);
        InfoBtnTxt.text = PBSettingsV3.String[1554].Msg;  //"加成";
    }

    /// <summary>
    /// Only replaces the data. The slots and ExtraInfoBar keep showing the old lineup until a
    /// display method or init runs.
    /// </summary>
    public void UpdatePlayerInfo(List<PlayerDB> list)
    {
        _lists = list;
        _ExtraInfolists = InitialExtraAttribute(_lists);
    }
    void DisableAllSelect()
    {
        foreach (TeamDefenseHeroObj hero in HeroObj)
        {
            hero.Select = false;
        }
    }

    //父物件接收物件送來的訊息(TeamDefenseHeroObj)
    public void OnSendStartDragHeroMessage(TeamDefenseHeroObj obj)
    {
        DragHero.SetHero(obj._player, obj._id);
        int index = Array.IndexOf(HeroObj, obj);
        switch (ShowInfoFlag)
        {
            case TeamDefenseShowPanel.HERO:
                DragHero.SetHero(obj._player, obj._id);
                break;
            case TeamDefenseShowPanel.DETAIL:
                DragHero.ShowDefanseHeroInfo(_ExtraInfolists[index]);
                break;
            case TeamDefenseShowPanel.CAPABILITY:
                DragHero.ShowDefanseCapabilityInfo(_ExtraInfolists[index]);
                break;
        }
        DragHero.gameObject.SetActive(true);
        obj.SetDragItem(DragHero.gameObject);
    }
    public void OnSendStopDragHeroMessage(TeamDefenseHeroObj obj)
    {
        DragHero.gameObject.SetActive(false);
        SetSelect(DragHero._id);
        // Sends the hovered slot id (-1 if the drop missed every slot), the dragged hero's id and
        // the source slot's mode.
        SendMessageUpwards("OnExchangeDefecseHero", new object[] { _dragHitId, DragHero._id, obj.IsShowInfo }, SendMessageOptions.DontRequireReceiver);
        _dragHitId = -1;

    }
    public void OnDragHitHero(TeamDefenseHeroObj obj)
    {
        // Hovering the copy over its own source slot is not treated as a target.
        if (obj._id != DragHero._id)
        {
            _dragHitId = obj._id;
            SetSelect(obj._id);
        }
    }
    public void OnDragExitHero(TeamDefenseHeroObj obj)
    {
        // Only the tracked slot clears the target. If slot B is entered before slot A is left, B
        // stays the target.
        if (obj._id == _dragHitId)
        {
            _dragHitId = -1;
        }
    }
}
