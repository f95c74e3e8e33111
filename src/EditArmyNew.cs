/*
 * Shows a unit-selection screen for one team slot, with one tab per colour and one scroll list per
 * column. The screen works only after init has stored the edit data, which happens only while the
 * server connection is up. Enabling the screen listens for item clicks and opens the Blue tab. A
 * click stores the chosen tech id on the slot at ChangeIndex, asks for the team to be saved, and
 * switches back to the main UI.
 */
using System;
using System.Collections.Generic;
using Assets.Common.Scripts.Datas.UIData;
using Assets.Common.Scripts.Event;
using EditDataEvent = Assets.Common.Scripts.Event.EditDataEvent;
using Cyrevio.UI;
using static Common.Data.PBDatas;

using UnityEngine;
using UnityEngine.UI;
using Common;
using Common.Players;
using Common.Settings;
using DG.Tweening;
using Engine.Net;
using HeavyDutyInspector;
using UnityEngine.Advertisements;
using Network = Engine.Net;

public class EditArmyNew : MonoBehaviour
{
    public Assets.Common.Scripts.Datas.UIData.EditUIData _uiData;
	[Comment("blue red green yello", CommentType.Info)] public TabButton[] TabButtons;
	[Comment("屬性加成上方提示 blue red green yello - top side", CommentType.Info)] public GameObject[] ExtraIconUp;
	[Comment("無限捲軸 1 -5 根據職業  戰  騎  宮  法  牧", CommentType.Info)] public  ScrollRectV2[] _ScrollRect;
	[Comment("職業加成提示 - left side", CommentType.Info)] public TechnologyAttributeSet[] AttributeIcon;

	int _tecID;
	IList<IList<PlayerArmyBase>> _compareList;
	PlayerAttribute _nowPage = PlayerAttribute.Blue;
	PlayerAttribute NowPage {
		get { return _nowPage; }
		set { _nowPage = value; }
	}


	
	public void ShowPage (PlayerAttribute page)
	{
		NowPage = page;
		TabButtons.ForEach (c => c.IsOnWithoutDispatchEvent = false);
		// Tab buttons are indexed from 0 and page values from 1, so Blue (1) selects
		// TabButtons[0].
		TabButtons [(int)NowPage - 1].IsOnWithoutDispatchEvent = true;


		ExtraIconUp.ForEach (c => c.SetActive (false));

        string user_playerid = (string)TempPlayerIDs[_uiData.ChangeIndex];
		var playerData = PlayerData.GetPlayerByPlayerId (user_playerid);


		for (int i = 0 ; i < AttributeIcon.Length ; i ++) {
			// Icons receive ids starting at 1, so icon 0 gets 1 along with the player's Sep.
			AttributeIcon [i].Initial (i + 1, playerData.Sep);
		}
		UpdatePage ();
	}
	
	
	void UpdatePage ()
	{
		// i runs from 1 because it is cast to PlayerSep1, so scroll list i-1 shows the count for
		// column i of the current page's sort data.
		for (int i = 1; i <= _ScrollRect.Length ; i ++) {
			_ScrollRect [i-1].itemCount = SortDataByPage.GetSortBySep ((PlayerSep1)i).Count;
		}


		var attributeId = (int)NowPage;
		string user_playerid = (string)TempPlayerIDs[_uiData.ChangeIndex];
		var playerData = PlayerData.GetPlayerByPlayerId (user_playerid);

		ExtraIconUp.ForEach (c => c.SetActive (false));
		// Only the icon for the slot player's own attribute stays visible, again shifted to a
		// 0-based index.
		ExtraIconUp [(int)playerData.Attribute-1].SetActive (true);
	}
	

    Json TempPlayerIDs
    {
        get
        {
            return _uiData.TempTeamDats.PlayerId;
        }
    }

    ArmySortData SortDataByPage
	{
		get
		{
			return _uiData.ArmySort [NowPage];
		}
	}

    public void init(Assets.Common.Scripts.Datas.UIData.EditUIData data)
    {
		// When offline, _uiData stays null, so OnEnable and OnDisable skip their work.
		if (NetManager.IsConnectToServer ()) {

			_uiData = data;
			_compareList = new List<IList<PlayerArmyBase>> ();
			UITitle.CreateTitle (gameObject, PBSettingsV3.String[1056].Msg, OnReturn);
			_uiData.InitialArmyData ();
		}
    }

	
    void OnEnable()
    {
        // Registration happens only in OnEnable, so init must run before the object is enabled, or
        // clicks go unheard until it is enabled again.
        if (_uiData != null)
        {
            _uiData.EditEvent.AddCallback(EditDataEvent.EditDataType.CLICK_ARMY_ITEM, selectPlayer);
            ShowPage(PlayerAttribute.Blue);
        }
    }
    
    void OnDisable()
    {
        if (_uiData != null)
        {
            _uiData.EditEvent.RemoveCallback(EditDataEvent.EditDataType.CLICK_ARMY_ITEM, selectPlayer);
        }
    }

    void selectPlayer(params object[] param)
    {
		PlayerNewArmy beforArmy = _uiData.TempTeamDats.GetPlayerArmy(_uiData.ChangeIndex);

		// param[0] must be a boxed int tech id, or the cast throws.
		_tecID = (int)param [0];
		_uiData.TempTeamDats.SetPlayerTecArmy(_uiData.ChangeIndex ,_tecID);

		PlayerNewArmy afterArmy = new PlayerNewArmy(_tecID);

        DebugEx.Log("部隊點擊beforArmy:",beforArmy.TecID, "afterArmy:", _tecID,"index:",_uiData.ChangeIndex);

        _uiData.ChangeFlag = true;
        PlayerData.PlayerEvent.DispatchCallback(UpdatePlayerData.Event.UpdatePlayerDataType.SAVE_TEAM, _uiData.InGroup);
		_uiData.EditEvent.DispatchCallback(EditDataEvent.EditDataType.CHANGE_PLAYER_UI, EditController.UIType.Main, true);
    }

	
	public void TabSwitch (TabButton btn)
	{
		// A button named "Button3" gives "3" and opens page 3; any other characters left in the
		// name make int.Parse throw.
		string Str = btn.name.Replace ("Button", string.Empty);
		int index = int.Parse (Str);
		ShowPage ((PlayerAttribute)index);
	}
	
    public System.Action OnReturn
    {
        get
        {
				
            // Each read builds a new delegate that sends CHANGE_PLAYER_UI to Main without the
            // extra true flag that selectPlayer sends.
            return () => {
                _uiData.EditEvent.DispatchCallback(EditDataEvent.EditDataType.CHANGE_PLAYER_UI, EditController.UIType.Main);
            };
        }
    }
}
