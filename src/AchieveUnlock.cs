/*
 * Displays one achievement condition row with a lock icon, either plain condition text or a
 * resource-spending panel, and an optional go-to button. SetUnLockData fills the row from an
 * AchieveBase and must run before either click handler, since both use the callbacks it stores.
 * Spending a resource is forwarded upward with this row's one-based condition number and
 * GameObject. AfterUserResourceUpdate later switches the row to the unlocked look.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using HeavyDutyInspector;

using Common;
using Common.Data;
using Common.Players;
using Common.Resource;
using Common.Settings;

public class AchieveUnlock : MonoBehaviour
{
	private const int CLOSE = 0;
	private const int OPEN = 1;
	private const int INDEX0 = 0;
	private const int INDEX1 = 1;

	[Comment("未解鎖/解鎖",CommentType.Info)]
	public Image UILock;
	public Sprite[] LockSource;
	
	[Comment("UI對應模式",CommentType.Info)]
	public GameObject[] UIMode;						//一種可以直接達成條件ex輸入密碼 一種需要先使用消耗的東西UI不同

	[Comment("條件文字1(一般)",CommentType.Info)]
	public Text ConditionText;

	[Comment("條件文字2(資源)",CommentType.Info)]
	public Text ConditionText2;

	[Comment("資源容器",CommentType.Info)]
	public GameObject ItemContainer;
	[Comment("資源數量文字",CommentType.Info)]
	public Text 	  ItemText;
	[Comment("使用資源按鈕",CommentType.Info)]
	public ButtonEx2  ResourceBtn;

	[Comment("前往",CommentType.Info)]
	public GameObject GoTarget;

	private Action<int,GameObject> _clickCallback;		//用於呼叫向上呼叫是resource資源解開的CALLBACK
	private int _conditionIndex = 0;
	private bool _lockStatus = false;
	private Action _closeParentUI;
	private AchieveBase _info;

	public void SetUnLockData(AchieveBase info,int index,Action<int,GameObject> clickCallback,Action close)
	{
		// Stored one-based so the click callback receives the same condition number the settings
		// table uses.
		_conditionIndex = index + 1;
		_info = info;
		_clickCallback = clickCallback;
		_closeParentUI = close;

		UIMode.ForEach((x)=>{x.SetActive(false);});
		_lockStatus = _info.Solve;
		
		var id = (_lockStatus)?OPEN:CLOSE;
		UILock.ExSetSprite(LockSource[id],true);

		// The go-to button appears only for unsolved conditions that have a hyperlink.
		var go = (_lockStatus)?false:_info.Hyperlink;
		GoTarget.SetActive(go);

		var showstr = _info.ConditionStr;
		switch(_info.AchieveType)
		{
			case AchieveUnlockType.SpendResource:
			UIMode[INDEX1].SetActive(true);	//使用物品
			ItemContainer.ExRemoveAllChildren();
			
			// For SpendResource the parameters are read as resource type, item id and required
			// amount, in that order.
			var type = (ResourceItemType)((int)_info.ParamLists[0]);
			var itemid = (int)_info.ParamLists[1];
			var needitem = (int)_info.ParamLists[2];
			ItemText.text = PBSettingsV3.String[1569].Msg.ExCombineString(needitem);
			var item = PBResource.GetResoureItemFromPackage(type,needitem,itemid);
			var count = PBDatas.UserData.GetUserResourceNum(item);
			item.AddIconObj(ItemContainer, new object[] { false });

			ConditionText2.text = showstr;
			if(_lockStatus)
			{
				ResourceBtn.gameObject.SetActive(false);
			}

			// The button stays hidden once solved; this only sets whether it can be pressed,
			// flickering the amount text when the user holds fewer items than required.
			if(count >= needitem)
			{
				ResourceBtn.interactable = true;
			}
			else
			{
				var ani = ItemText.transform.GetComponent<Animator>();
				ani.Play("JigsawTextFlicker");
				ResourceBtn.interactable = false;
			}
			break;
			default:
			UIMode[INDEX0].SetActive(true); //成就解鎖
			ConditionText.text = showstr;
			break;
		}
	}

	//這物品後使用的東西後，條件解鎖
	public void AfterUserResourceUpdate()
	{
		var id = OPEN;
		UILock.ExSetSprite(LockSource[id],true);
		ResourceBtn.gameObject.SetActive(false);
	}

	//成就使用物品解鎖
	public void OnClickResource()
	{
		_clickCallback(_conditionIndex,gameObject);
	}

	//成就前往指定處
	public void OnClickToTarget()
	{
		_closeParentUI();
		_info.ClickGo();
	}
}
