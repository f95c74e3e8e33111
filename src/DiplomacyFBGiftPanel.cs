/*
 * Shows the Facebook friend gift panel: Create loads the prefab under the current canvas and calls
 * Show, which stores a callback and fills every text from DiplomacyData.FBFriend. OnReceive sends
 * the pending gift count to the server; on success the items are added, the claim is recorded, the
 * texts are redrawn and the callback runs, and Close runs the callback once more before destroying
 * the panel.
 */
using System;
using Common.Data;
using Common.Resource;
using Common.Settings;
using Engine.Net;
using Engine.Resource;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;
using Engine.Facebook;
using Assets.Common.Scripts.Datas.UIData;

/// <summary>
/// FB領獎畫面
/// </summary>
public class DiplomacyFBGiftPanel : MonoBehaviour
{
	/// <summary>
	/// 標題文字
	/// </summary>
	[Comment("標題文字", CommentType.Info)]
	public Text TitleTxt;

	/// <summary>
	/// 描述文字
	/// </summary>
	[Comment("描述文字", CommentType.Info)]
	public Text DescribeTxt;

	/// <summary>
	/// 還有額度 - 邀請朋友 描述文字
	/// </summary>
	[Comment("還有額度- 邀請朋友 描述文字", CommentType.Info)]
	public Text CantReceiveTxt;

	/// <summary>
	/// 新加入 - 可領取描述文字
	/// </summary>
	[Comment("新好友加入 - 可領取描述文字", CommentType.Info)]
	public Text NewJoinTxt;

	/// <summary>
	/// 總共可領取文字
	/// </summary>
	[Comment("總共可領取文字", CommentType.Info)]
	public Text InputTxt;

	/// <summary>
	/// 幾人加入遊戲 幾份已領取
	/// </summary>
	[Comment("幾人加入遊戲,幾份已領取", CommentType.Info)]
	public Text SubFBInfo;

	/// <summary>
	/// XX領取提示文字
	/// </summary>
	[Comment(" XX每份多少提示文字", CommentType.Info)]
	public Text SubGiftInfo;

	/// <summary>
	/// 好友新加入Icon
	/// </summary>
	[Comment("好友新加入Icon", CommentType.Info)]
	public GameObject NewTip;

	/// <summary>
	/// 領取按鈕
	/// </summary>
	[Comment("領取按鈕", CommentType.Info)]
	public ButtonEx2 ReceiveBtn;

	/// <summary>
	/// Supplied by the opener and run after a successful claim and on Close, so the opener can
	/// refresh its gift markers.
	/// </summary>
	Action _callBack;

	public static GameObject Create( Action callBack)
	{		
		GameObject obj = Resources.Load("Diplomacy/Prefab/DiplomacyFBGiftPanel", typeof(GameObject)) as GameObject;
		GameObject wrap = MainControl.NowCanvas.ExAddChild(obj);
		wrap.transform.GetComponent<DiplomacyFBGiftPanel>().Show(callBack);
		return wrap;
	}

	public void Show(Action callBack)
	{
        _callBack = callBack;
		UpdateInfo();
	}

	public void UpdateInfo()
	{
        TitleTxt.text = PBSettingsV3.String[4215].Msg;
		DescribeTxt.text = PBSettingsV3.String[4210].Msg.ExCombineString(DiplomacyData.FBFriend.FBGiftMax);

		NewTip.SetActive(DiplomacyData.FBFriend.CanReceiveFBGift);
		// The receive button is usable only while a gift can be received.
		ReceiveBtn.interactable = DiplomacyData.FBFriend.CanReceiveFBGift;
	
		if (DiplomacyData.FBFriend.CanReceiveFBGift == true)
		{
			CantReceiveTxt.text = string.Empty;
			NewJoinTxt.text = PBSettingsV3.String[4212].Msg.ExCombineString(DiplomacyData.FBFriend.NewFriendNotReceiveYet);
		}
		else
		{
			// Remaining allowance, e.g. a maximum of 10 with 4 already received shows 6.
			int over = DiplomacyData.FBFriend.FBGiftMax - DiplomacyData.FBFriend.HaveReceiveFBGiftAmount;
			CantReceiveTxt.text = PBSettingsV3.String[4211].Msg.ExCombineString(over);
			NewJoinTxt.text = string.Empty;
		}

		SubFBInfo.text = PBSettingsV3.String[4213].Msg.ExCombineString(DiplomacyData.FBFriend.FBFriendTotal, DiplomacyData.FBFriend.HaveReceiveFBGiftAmount);

		IResourceItem[] obj = PBResource.GetResoureItemsFromPackage(1);
		IResourceItem resource = obj[0];
		// The total reward is the first item of package 1 times the pending count, e.g. an item
		// count of 50 with 3 new friends shows "X 150".
		InputTxt.text = resource.ResourceName + " X " + (resource.Count * DiplomacyData.FBFriend.NewFriendNotReceiveYet).ToString(); 

		SubGiftInfo.text = PBSettingsV3.String[4214].Msg.ExCombineString(resource.Count, resource.ResourceName);
	}

	public void OnReceive()
	{
		CoroutineV2.StartCoroutine(GetLoginRewardInfo(DiplomacyData.FBFriend.NewFriendNotReceiveYet));
	}

	public void Close()
	{
        if (_callBack != null)
            _callBack();

		Destroy(gameObject);
	}


	public DiplomacyUIData DiplomacyData
	{
		get
		{
			// Read from the global UI data store under the embassy controller's SID, as this panel
			// is not a stage itself.
			return (DiplomacyUIData)PBDatas.UIDatas.UI(SID.DiplomacyController);
		}
	}

	public System.Collections.IEnumerator GetLoginRewardInfo(int receiver)
	{
		DebugEx.Log("SendRID239 : 領取FB好友獎勵");
		RID239Request req = new RID239Request(receiver);
		yield return NetManager.Send(req);

		if (req.IsResultCorrect() )
		{
			if (req.Status == 0)
			{
				// Status 0 adds the items from the reply's "get" entry, records the claimed count
				// and redraws; status 11 shows a message; any other status leaves the panel
				// unchanged.
				IResourceItem[] gift = ResourceManager.AddResourceItemsFromServer(req.Result["get"]);
				TipManager.ShowIResourceItemsTip(gift);
				DiplomacyData.FBFriend.AddReceiverFbGift(receiver);
				UpdateInfo();
				
				if (_callBack != null)
					_callBack();
				
			}
            else if(req.Status == 11)
            {
                CommonMessage.createOkUI("無法領取", null, string.Empty, string.Empty);
            }
		}
	}
}
