/*
 * Runs the team-check screen shown before a battle, where the player pages through saved teams,
 * opens weapon details and then starts the battle or backs out. addObject loads the prefab and
 * calls init, which clears team weapon info, builds the WarTeamGroup panel and shows the current
 * team. Start then adds the title bar, but only when connected to the server. Team switches go
 * through GoToTeam and the onCheckTeam coroutine, which saves the new team number before
 * SetTeamInfo redraws the panel and arrows. The two callbacks passed to init are called later by
 * OnReturn and OnGoBattle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Assets.Common.Scripts.Stage;
using Common.Players;
using UnityEngine.UI;
using Common.Resource;
using Assets.Common.Scripts.Datas.UIData;
using Engine.Net;
using DG.Tweening;
using UniLinq;

public class BattleReadyTeamCheck : MonoBehaviour
{
    /// <summary>
    /// Optional friend whose player is given to the team panel and the weapon panel; null means no
    /// friend was picked.
    /// </summary>
    private FriendData _friendData;
    private System.Action _backAction;
    private System.Action _battleAction;

    [HeavyDutyInspector.Comment("選擇介面容器", HeavyDutyInspector.CommentType.Info)]
    public GameObject PanelContainer;
    /// <summary>
    /// Created in init, so SetTeamInfo and everything that calls it needs init to have run first.
    /// </summary>
    private WarTeamGroup Panel;

    [HeavyDutyInspector.Comment("左右切換按鈕 0 left, 1 right", HeavyDutyInspector.CommentType.Info)]
    public GameObject[] Arrows;

    private bool IsFirstInGame { get; set; }

    private void Start()
    {
        // Start runs after addObject has already called init, so the title's OnReturn callback can
        // use _backAction.
        if (NetManager.IsConnectToServer())
        {            
            GuideBook.GuideBookPointerData pointerData = new GuideBook.GuideBookPointerData(GuideBook.MainPageType.BATTLE, GuideBook.SubPageType.Battle_Self, 1);
            UITitle.CreateTitle(this.gameObject, Common.Settings.PBSettingsV3.String[1702].Msg, OnReturn, pointerData);
        }
    }

    public void init(System.Action data, System.Action battle, FriendData friend)
    {
        // The parameter named data is the back callback that OnReturn calls.
        _backAction = data;
        _friendData = friend;
        _battleAction = battle;
        // Clears weapon info from the stored teams before any team is drawn, so the panel never
        // shows leftovers from an earlier visit.
        ResetWeaponInfo();
        //將編輯角隊伍顯示
        Panel = WarTeamGroup.addObject(PanelContainer).GetComponent<WarTeamGroup>();
        SetTeamInfo(Common.Data.PBDatas.PlayerData.CurrectTeamNum);           
    }

    /// <summary>
    /// 清空玩家牌組匣之武裝欄位資訊
    /// </summary>
    private void ResetWeaponInfo()
    {
        Common.Data.PBDatas.PlayerData.ClearAllWeaponInfoFromTeam();
    }

    //設定牌組介面
    public void SetTeamInfo(int index)
    {
        // Out-of-range indexes return with no change, so the arrows and panel keep their old
        // state.
        if (index < 0 || index >= GameDefine.TEAM_NUMBER)
        {
            return;
        }
        //全體箭頭先顯示
        Arrows.ForEach(c => { c.SetActive(true); });
        //最後一個隊伍不顯示右箭頭
        if (index == GameDefine.TEAM_NUMBER - 1)
        {
            // Arrows[1] is the right arrow and Arrows[0] the left one, per the inspector note. If
            // TEAM_NUMBER is 1, both checks hit and both arrows are hidden.
            Arrows[1].SetActive(false);
        }

        //第一個隊伍不顯示左箭頭
        if (index == 0)
        {
            Arrows[0].SetActive(false);
        }

        
        Panel.SetTeamInfo(Common.Data.PBDatas.PlayerData.GetPlayerTeamDatas(index), _friendData, index);
    }

    /// <summary>
    /// 切換隊伍
    /// </summary>
    /// <param name="num"></param>
    public void GoToTeam(int num)
    {
        // Picking the team that is already current skips the save request.
        if (Common.Data.PBDatas.PlayerData.CurrectTeamNum == num)
        {
            return;
        }

        StartCoroutine(onCheckTeam(num));
    }

    private IEnumerator onCheckTeam(int num)
    {
        EditUIData EditData = (EditUIData)Common.Data.PBDatas.UIDatas.UI(SID.EditController);
        // Waits for the save to finish, then redraws from CurrectTeamNum rather than num, so the
        // screen shows whatever number the save left stored.
        yield return CoroutineV2.StartCoroutine(EditMain.SaveTeamNum(num));
        SetTeamInfo(Common.Data.PBDatas.PlayerData.CurrectTeamNum);        
    }

    //更新武裝資料
    public void UpdateWeapon()
    {
        // Searches the whole child hierarchy, so every weapon row under this screen is refreshed.
        WarWeaponsInfo[] items = this.gameObject.GetComponentsInChildren<WarWeaponsInfo>();        
        items.ForEach(c => { c.UpdateWeaponItem(); });
    }

    /// <summary>
    /// 進入武裝細節
    /// </summary>
    public void OnSendIntoWeaponMessage(object[] param)
    {
        // Hides this screen while the weapon panel is open. ReturnFromWeapon is the callback that
        // shows it again.
        this.gameObject.SetActive(false);
        PlayerDB targetPlayer = _friendData != null ? _friendData.Player : null;
        // param[0] must be a boxed int. The weapon panel is placed under this screen's parent, not
        // under this screen, so hiding this screen does not hide it.
        WarWeapoonPanel.Create(this.gameObject.transform.parent.gameObject, ReturnFromWeapon, (int)param[0], targetPlayer);        
    }
    /// <summary>
    /// 從武裝畫面返回
    /// </summary>
    public void ReturnFromWeapon()
    {
        this.gameObject.SetActive(true);
        UpdateWeapon();
    }

    public static GameObject addObject(GameObject parent, FriendData friend, System.Action backAction, System.Action battleAction)
    {
        // Loads the prefab from Resources and adds it under parent. init runs right away, before
        // Start, so the callbacks are set by the time Start adds the title bar.
        GameObject prefab = Resources.Load("BattleReady/Prefab/BattleReadyTeamCheck", typeof(GameObject)) as GameObject;        
        GameObject obj = parent.ExAddChild(prefab);
        obj.transform.GetComponent<BattleReadyTeamCheck>().init(backAction, battleAction, friend);
        return obj;
    }

    public System.Action OnReturn
    {
        get
        {
            // Each get builds a new delegate. The screen is destroyed first, then the back
            // callback runs.
            return () =>
            {
                GameObject.Destroy(this.gameObject);
                _backAction();
            };
        }
    }

    //上交牌組
    public void GoToEdit()
    {
        GameObject.Destroy(this.gameObject);
        // Destroys this screen and opens the edit screen, passing BattleReadyController as the
        // screen to come back to.
        CoroutineV2.StartCoroutine(MainMenuController.ShowTheme(SID.EditController, new object[1] { SID.BattleReadyController }));
    }

    //開始對戰
    public void OnGoBattle()
    {
        BattleReadyUIData localUIData = (BattleReadyUIData)Common.Data.PBDatas.UIDatas.UI(SID.BattleReadyController);
        // Resets the battle-ready UI data's type before handing control to the battle callback.
        localUIData.ResetType();
        _battleAction();
    }

    //往左切換
    public void OnLeft()
    {
        int index = Common.Data.PBDatas.PlayerData.CurrectTeamNum;
        //第一個往下不做動作
        if (index-- < 0)
        {
            return;
        }

        GoToTeam(index--);
    }

    //往右切換
    public void OnRight()
    {
        int index = Common.Data.PBDatas.PlayerData.CurrectTeamNum;
        //最後一個往上切換不做動作
        if (index++ > GameDefine.TEAM_NUMBER - 1)
        {
            return;
        }
        GoToTeam(index++);
    }
} 
