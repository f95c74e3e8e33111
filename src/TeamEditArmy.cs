/*
 * Drives an army editing screen. init runs only while connected to the server: it stores the UI
 * data and callbacks, builds the army data and creates a title bar whose return button ends up
 * calling the return callback. SetCardBox fills the card at each index from _armyList, which must
 * already be assigned, and clicks the first card automatically.
 */
using Common.Players;
using Common.Settings;
using Assets.Common.Scripts.Datas.UIData;
using GuideBook;
using System;
using System.Collections.Generic;
using UnityEngine;


public class TeamEditArmy : MonoBehaviour
{
	public EditUIData _uiData;
	private IList<string> _heroList;
	public List<PlayerNewArmy> _armyList;
	private Action<object[]> _clickSmallCard;
	private System.Action _clickReturn;

	private bool _selectMode;

	public bool IsFirst { get; set; }

	public void init(EditUIData uiData, Action<object[]> clickSmallCard, Action clickReturn, bool select = false)
	{
		// When not connected, nothing is stored, so _uiData and both callbacks stay unset.
		if (Engine.Net.NetManager.IsConnectToServer())
		{
			_uiData = uiData;
			_selectMode = select;
			_uiData.InitialArmyData();

            _clickSmallCard = clickSmallCard;
			_clickReturn = clickReturn;
            GuideBook.GuideBookPointerData pointerData = new GuideBook.GuideBookPointerData(GuideBook.MainPageType.EDIT_TEAM, GuideBook.SubPageType.EditTeam, 3);
            UITitle.CreateTitle(this.gameObject, PBSettingsV3.String[1056].Msg, OnReturn, pointerData);
		}
	}

	public void SetCardBox(int index, UnityEngine.GameObject go, int focusID, PlayerDB hero)
	{
		var card = go.GetComponentInChildren<EditArmyCard>();
		card.SetData(_armyList[index], _uiData, focusID, _clickSmallCard, hero);
		
		// IsFirst ensures that only index 0 is auto-clicked, and only once until IsFirst is set
		// back to false.
		if (!IsFirst)
		{
			if (index == 0)
			{
				card.OnClick(true);

				IsFirst = true;
			}
		}
	}

	private int OldTecID
	{
		// Casts the tech id at the slot given by ChangeIndex in the temporary team data.
		get { return (int)_uiData.TempTeamDats.TecId[_uiData.ChangeIndex]; }
	}

	public Action OnReturn
	{
		get {
			// Each read returns a new lambda that invokes the _clickReturn stored by init at the
			// time of the click.
			return () =>
			{
				_clickReturn();
			};
		}
	}
}
