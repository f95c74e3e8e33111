/*
 * Holds the client-side alliance state: chat messages with their serials and new-message flags,
 * the alliance info with its member list, and the paged alliance list. AllianceMessageData turns a
 * raw Json message into a UI row type. GetUIHeight then resolves that type to the ElementVector
 * height of the matching row class. AlliancePageData tracks which list page comes next and whether
 * that page has already been requested.
 */
using System.Collections.Generic;
using Assets.Alliance.Scripts.Enums;
using Assets.Common.Scripts.Net.Request;
using System;
using static Common.Data.PBDatas;
using Assets.Alliance.Scripts;
using System.Linq;
using Common.Settings;

/// <summary>
/// Chat state for the alliance. The constructor subscribes newChatMessage to
/// RequestUpdata.RidRequest471, so each call of that delegate sets NewMessageHint. Each instance
/// subscribes once, and ResetData leaves the subscription in place.
/// </summary>
public class AllianceChatData
{
	public AllianceChatData() {
		ChatOldSn = string.Empty;
		ChatNewSn = string.Empty;
		Update = true;
		MessageLists = new List<AllianceMessageData>();
		RequestUpdata.RidRequest471 = (Action)Delegate.Combine(RequestUpdata.RidRequest471, new Action(newChatMessage));
	}

	public string ChatOldSn { get; set; }
	public string ChatNewSn { get; set; }
	public bool Update {get;set;}
	public bool NewMessageHint { get; set; }
	public List<AllianceMessageData> MessageLists;

	public void ResetData() {
		ChatOldSn = string.Empty;
		ChatNewSn = string.Empty;
		Update = true;
		MessageLists.Clear();
	}

	private void newChatMessage() {
		NewMessageHint = true;
	}

	public void AddMsgToList(AllianceMessageData data) {
		MessageLists.Add(data);
	}

	/// <summary>
	/// True if any stored message is a hint marker, which is one built from a null Json. An empty
	/// list gives false.
	/// </summary>
	public bool HasNewHint {
		get {
			foreach (var data in MessageLists) {
				if(data.Hint) {
					return true;
				}
			}
			return false;
		}
	}

}

[Serializable]
public class AllianceInfoData
{
	/// <summary>
	/// Expects index 0 to hold the row info, index 1 the join type, index 2 the recruit text and
	/// index 3 a member collection. Members are sorted right after loading.
	/// </summary>
	public AllianceInfoData(Json data) {
		Info = new AllianceRowInfoData(data[0]);
		AddWay = (AllianceAddType)((int)data[1]);
		RecruitBoard = (string)data[2];
		
		MemberData = new List<AllianceMemberData>();
		var data2 = new Json();
		data2.IsArray = true;
		data2 = data[3];
		foreach(var Data in data2) {
			MemberData.Add(new AllianceMemberData(Data.Value));
		}
		UpdateOrderMemberData();
	}

	public AllianceRowInfoData Info {get;set;}
	public AllianceAddType AddWay {get;set;}
	public string RecruitBoard {get;set;}
	public List<AllianceMemberData> MemberData {get;set;}

	public void UpdateOrderMemberData() {
		// Sorts ascending by PositionId, then by Donate descending within the same position. For
		// example, two members with PositionId 1 and donations 50 and 80 come out as 80, then 50.
		// The list is replaced with a new one, so references held to the old MemberData list don't
		// see the new order.
		MemberData = MemberData.OrderBy(AllianceMemberData => AllianceMemberData.PositionId).ThenByDescending(AllianceMemberData => AllianceMemberData.Donate).ToList();
	}
}

public class AllianceMessageData
{
	private string _aid;

	public double TimeStamp { get; set; }
	public ChatDataType TYPE { get; set; }
	public ChatMessageUIType UIType {get;set;}
	public Json Data {get;set;}

	public bool Hint {get;set;}

	/// <summary>
	/// A null Json makes a hint marker with type NEW_HINT and no timestamp or payload. Otherwise
	/// index 0 is the timestamp, index 1 the message type and index 2 the payload.
	/// </summary>
	public AllianceMessageData(Json data) {
		Hint = false;
		if(data == null) {
			Hint = true;
			UIType = ChatMessageUIType.NEW_HINT;
			return;
		}
		TimeStamp = (double)data[0];
		TYPE = (ChatDataType)((int)data[1]);
		Data = data[2];

		switch (TYPE)
		{
			case ChatDataType.USER:
				// A USER message whose sender name equals the player's nickname becomes
				// MY_MESSAGE. Index 2 of the payload supplies the Aid that the chat rows' click
				// handler uses.
				if ((string)data[2][0] == UserData.NickName)
				{
					UIType = ChatMessageUIType.MY_MESSAGE;
				}
				else
				{
					UIType = ChatMessageUIType.CHAT_MESSAGE;
				}
				_aid = (string)data[2][2];
				break;

			case ChatDataType.ALLIANCE:
				UIType = ChatMessageUIType.ALLIANCE_MESSAGE;
				break;
		}
	}

	public string Aid {
		get {
			return _aid;
		}
	}

	public int GetUIHeight {
		get {
			switch (UIType)
			{
				case ChatMessageUIType.NEW_HINT:
					return (int)AllianceChatNewHint.ElementVector.y;
					
				case ChatMessageUIType.CHAT_MESSAGE:
					return (int)AllianceChatMg.ElementVector.y;

				case ChatMessageUIType.MY_MESSAGE:
					return (int)AllianceChatMgSelf.ElementVector.y;

				case ChatMessageUIType.ALLIANCE_MESSAGE:
					return (int)AllianceChatNewMessage.ElementVector.y;

				case ChatMessageUIType.BATTLE_MESSAGE:
					return (int)AllianceChatBattleReport.ElementVector.y;
			}
			// Any UI type without a case here gets a height of 0.
			return 0;
		}
	}
}

/// <summary>
/// 聯盟清單分頁
/// </summary>
public class AlliancePageData
{
	private List<AllianceRowInfoData> _lists;
	private int _pageIndex;
	/// <summary>
	/// Holds one flag per page at index pageIndex - 1; true means that page still needs a server
	/// request.
	/// </summary>
	private List<bool> _pageFlag;

	public AlliancePageData() {
		_pageIndex = 1;
		_lists = new List<AllianceRowInfoData>();
		_pageFlag = new List<bool>();
		EndFlag = true;
	}

	public bool EndFlag {
		get;
		set;
	}

	public List<AllianceRowInfoData> ListDatas {
		get {
			return _lists;
		}
	}

	public int ListLength {
		get {
			return ListDatas.Count;
		}
	}

	public int PageIndex {
		get {
			return _pageIndex;
		}
	}

	/// <summary>
	/// Removes every row whose Id appears in idLists. Matches are collected first because a List
	/// can't be changed while it is being enumerated.
	/// </summary>
	public void RemoveIdInList(List<int> idLists) {
		List<AllianceRowInfoData> removeLists = new List<AllianceRowInfoData>();
		foreach(var data in ListDatas) {
			foreach(var id in idLists) {
				if(data.Id == id) {
					removeLists.Add(data);
				}
			}
		}

		foreach(var data in removeLists) {
			ListDatas.Remove(data);
		}
	}

	public int GotoItemIndex {
		get {
			// Page 1 scrolls to item 0, and later pages scroll to (page - 1) * SINGLE_LIST_NUMS -
			// 3. For example, page 3 goes to 2 * SINGLE_LIST_NUMS - 3.
			int gotoIndex = _pageIndex == 1 ? 0 : (_pageIndex - 1) * AllianceConfig.SINGLE_LIST_NUMS - 3;
			return gotoIndex;
		}
	}

	public void AddPage() {
		_pageIndex += 1;
	}

	public void ResetPage() {
		_pageIndex = 1;
	}

	public void AddItem(AllianceRowInfoData data) {
		_lists.Add(data);
	}

	/// <summary>
	/// True only when the current page hasn't been marked as fetched and EndFlag is set.
	/// </summary>
	public bool GetDataFromServer {
		get {
			return (isNeedGetListFromServer && EndFlag);
		}
	}

	private bool isNeedGetListFromServer {
		get {
			int pageIndex = _pageIndex - 1;
			checkFlagList(pageIndex);
			return _pageFlag[pageIndex];
		}
	}

	private void checkFlagList(int index) {
		// A flag is added only when index equals the count, so the flag list grows one page at a
		// time. Pages must therefore be reached in order for the lookup that follows to find an
		// entry.
		if(_pageFlag.Count == index) {
			_pageFlag.Add(true);
		}
	}

	/// <summary>
	/// Marks the current page as fetched, so GetDataFromServer returns false for it until ResetData
	/// clears the flags.
	/// </summary>
	public void SetFlagGet() {
		int pageIndex = _pageIndex - 1;
		checkFlagList(pageIndex);
		_pageFlag[pageIndex] = false;
	}

	public void ResetData() {
		_pageIndex = 1;
		_lists.Clear();
		_pageFlag.Clear();
		EndFlag = true;
	}
}
