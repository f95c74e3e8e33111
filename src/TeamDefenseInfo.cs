/*
 * Shows a defense team as a row of heroes plus a detail panel for one selected hero. addObject
 * instantiates the prefab under a parent and runs init, which builds the team view under Position,
 * fills the detail panel and subscribes to the CLICK_DEFENSE_HERO player event; OnDestroy
 * unsubscribes. The selection is held in _nowIndex, and every detail refresh reads the hero at
 * that slot of TeamGroup.HeroObj. OnExchangeDefecseHero either just moves the selection or swaps
 * two slots in the citadel's temporary defense data and redraws both slots.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Common.Players;
using Common.Data;
using Engine;
using static Common.Data.PBDatas;
using Engine.Utility;
using Engine.Net;
using HeavyDutyInspector;
using Engine.Resource;
using Common.Settings;
using UnityEngine.UI;
using Assets.Common.Scripts.Datas.UIData;
public class TeamDefenseInfo : MonoBehaviour
{
    [Comment("防禦部隊位置", CommentType.Info)]
    public GameObject Position;
    public Text NameTxt;
    public Text LVTxt;
    public Text BornTxt;
    public Text PowerTxt;
    [Comment("星數", CommentType.Info)]
    public Image UIStarImg;
    [Comment("職業", CommentType.Info)]
    public Image UISepImg;
    [Comment("屬性", CommentType.Info)]
    public Image UIAttributeImg;
     [Comment("防禦技能", CommentType.Info)]
    public BattlePlayerSkillSet[] DFSkillSets;

    /// <summary>
    /// Created by updateTeam; SetDragable, UpdateHero and the exchange handler all dereference
    /// TeamGroup, so updateTeam must run before any of them.
    /// </summary>
    GameObject TeamDefenseObj=null;
    TeamDefense TeamGroup=null;

    List<PlayerDB> _lists=null;        
    List<ExtraAttributeStruct> _ExtraInfolists=null;        

    /// <summary>
    /// Slot index into TeamGroup.HeroObj of the hero shown in the detail panel; init resets it to
    /// 0, but updateTeam keeps it.
    /// </summary>
    int _nowIndex=0;
    bool _dragable=false;
    //==================
    public int NowIndex
    {
        get{return _nowIndex;}
    }
    //==================
    public static GameObject addObject(GameObject parent, List<PlayerDB> data)
    {
        GameObject prefabObj = Resources.Load("Team/Prefab/TeamDefenseInfoPf", typeof(GameObject)) as GameObject;
        GameObject defenseObj = parent.ExAddChild(prefabObj);

        // init runs immediately, so the returned object already shows the team and is listening
        // for hero clicks.
        defenseObj.transform.GetComponent<TeamDefenseInfo>().init(data);

        return defenseObj;
    }
    //=================
    void init(List<PlayerDB> lists)
    {
        _dragable=false;
        _nowIndex=0;
        updateTeam(lists);
        UpdateHero();

        // Registered once per instance by init; OnDestroy removes it.
        PlayerData.PlayerEvent.AddCallback(UpdatePlayerData.Event.UpdatePlayerDataType.CLICK_DEFENSE_HERO, OnUpdateHeroInfo);
    }

    public void updateTeam(List<PlayerDB> lists)
    {
        _lists=lists;
        // Removes the previous team view so that only one TeamDefense sits under Position after
        // each call.
        Position.ExRemoveAllChildren();
        TeamDefenseObj = TeamDefense.addObject(Position,_lists,true,true);
        TeamGroup = TeamDefenseObj.GetComponent<TeamDefense>();
        
        UpdateHero();
        // The extra attribute data is derived from the same list that was just displayed.
        _ExtraInfolists = TeamDefense.InitialExtraAttribute(_lists);
    }
    //==================
    public void SetDragable(bool dragable)
    {
       _dragable=dragable;
       TeamGroup.SetDragable(_dragable);
        
    }
    //==================
    void OnUpdateHeroInfo(params object[] obj)
    {
        // obj[0] must be a boxed int slot index; the exchange handler passes one directly.
        _nowIndex =(int)obj[0];

        TeamGroup.SetSelect(_nowIndex);

        UpdateHero();
      
    }
    void UpdateHero()
    {
        // Every field below comes from this slot's player; BeforeUsedPID records the player in the
        // shared citadel UI data.
        PlayerDB playerData = TeamGroup.HeroObj[_nowIndex]._player;

        CitadelUIData CitadelUIData = (CitadelUIData)UIDatas.UI(SID.CitadelController);
        CitadelUIData.BeforeUsedPID = playerData.PlayerId;

        MainControl.Instance.SourceManager.StarIconSetting.Set(UIStarImg, playerData.Star);
        MainControl.Instance.SourceManager.SepIconSetting.Set(UISepImg, playerData.Sep);
        MainControl.Instance.SourceManager.AttributeIconSetting.Set(UIAttributeImg, playerData.Attribute);
        NameTxt.text = playerData.Name;
        LVTxt.text = "lv"+playerData.Level.ToString();
        BornTxt.text = "G"+ playerData.Born.ToString();
        // Shows the power of the whole team (see TotalPower), not of the selected hero.
        PowerTxt.text = TotalPower.ToString();

        //副本內為防禦技能
        DFSkillSets[0].InitialDEF(playerData);
        DFSkillSets[1].InitialDEFSP(playerData);
    }
    //==================
     void OnDestroy()
    {
       // The callback is removed only while connected to the server; otherwise it stays
       // registered.
       if (Engine.Net.NetManager.IsConnectToServer())
            PlayerData.PlayerEvent.RemoveCallback(UpdatePlayerData.Event.UpdatePlayerDataType.CLICK_DEFENSE_HERO, OnUpdateHeroInfo);
 
    }
    #region===倒閉===資料改放Server====
     /// <summary>
     /// Sums TotalAbility over every player in _lists. An empty list gives 0; abilities of 1200,
     /// 950 and 800 give 2950.
     /// </summary>
     int TotalPower
    {
        get
        {
            CitadelUIData CitadelUIData = (CitadelUIData)UIDatas.UI(SID.CitadelController);
            int t = 0;
            foreach (PlayerDB ds in _lists)
            {
                t += ds.TotalAbility;                
            }

            return t;
        }
    }
    #endregion
    //================
    public void OnExchangeDefecseHero(params object[] param)
    {
        // param[0] is the source slot, param[1] the target slot, and param[2] the panel mode as an
        // int.
        int originID = (int)param[0];
        int ObjectID = (int)param[1];

        TeamDefense.TeamDefenseShowPanel showpanel = (TeamDefense.TeamDefenseShowPanel)((int)param[2]);

        // A source of -1 means no swap: the target just becomes the selected hero.
        if (originID == -1)
        {
            TeamGroup.SetSelect(ObjectID);
            OnUpdateHeroInfo(ObjectID);

            return;
        }
        
        CitadelUIData UIData = (CitadelUIData)UIDatas.UI(SID.CitadelController);
        Json TempDefense = UIData.TempDefenseTeamData;
        Json A = TempDefense[originID];
        Json B = TempDefense[ObjectID];

        // Swaps the two entries. For example, with origin 0 and target 2, slot 2 gets the old
        // entry of slot 0 and slot 0 gets the old entry of slot 2.
        TempDefense[ObjectID] = A;
        TempDefense[originID] = B;

        // These flags on the shared citadel data mark the team as changed and needing a save.
        UIData.UpdateTeamFlag = true;
        UIData.SaveFlag = true;

        // Rebuilds the players from the edited temp data so both slots show their new heroes.
        List<PlayerDB> AllPlayers = PlayerData.GetDefenseAllHero(UIData.TempDefenseTeamData);
        TeamGroup.HeroObj[originID].SetHero(AllPlayers[originID], originID);
        TeamGroup.HeroObj[ObjectID].SetHero(AllPlayers[ObjectID], ObjectID);

        TeamGroup.UpdatePlayerInfo(AllPlayers);

        // Refreshes whichever info panel mode the caller passed; any other mode leaves the panel
        // as it is.
        if (showpanel == TeamDefense.TeamDefenseShowPanel.DETAIL)
        {
            TeamGroup.ShowDefenseDetailInfo();
        }
        else if (showpanel == TeamDefense.TeamDefenseShowPanel.CAPABILITY)
        {
            TeamGroup.ShowDefenseCapability();
        }

        // The selection returns to the source slot, which now holds the hero that was at the
        // target slot.
        TeamGroup.SetSelect(originID);
        OnUpdateHeroInfo(originID);
    }


}
