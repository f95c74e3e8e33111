/// <summary>
/// One row of the inn list. The panel fills it through SetInnData with its index, its InnSub id,
/// the remaining stock and a click callback. The row resolves its cost and sold item from the
/// InnSub settings and shows a lock while the row's achievement is not unlocked. It shows a
/// sold-out mark when an unlocked row has zero stock. The recruit button is enabled only for
/// unlocked rows with stock and enough of the cost resource. Clicks do not act on their own: they
/// return an InnClickData carrying the row's seq to the panel. The one exception is buying a card
/// while card slots are full, which shows a message instead.
/// </summary>
public class FootholdInnlItem : UnityEngine.MonoBehaviour
{
	[HeavyDutyInspector.Comment("販賣的物品", HeavyDutyInspector.CommentType.Info)]
	public UnityEngine.GameObject SellItemPos;
	[HeavyDutyInspector.Comment("物品姓名", HeavyDutyInspector.CommentType.Info)]
	public UnityEngine.UI.Text ItemName;
	[HeavyDutyInspector.Comment("招募按鈕", HeavyDutyInspector.CommentType.Info)]
	public UnityEngine.UI.ButtonEx2 RecruitBtn;
	[HeavyDutyInspector.Comment("招募費用", HeavyDutyInspector.CommentType.Info)]
	public UnityEngine.UI.Text RecruitFee;
	[HeavyDutyInspector.Comment("資源數量圖片", HeavyDutyInspector.CommentType.Info)]
	public UnityEngine.UI.RawImage ResourceImg;
	[HeavyDutyInspector.Comment("鎖頭", HeavyDutyInspector.CommentType.Info)]
	public UnityEngine.GameObject LockObj;
	[HeavyDutyInspector.Comment("售完", HeavyDutyInspector.CommentType.Info)]
	public UnityEngine.GameObject SoldOutObj;

	/// <remarks>建立Object時賦予的參數</remarks>
	private int _innId;
	/// <summary>
	/// _useItem is what the player pays (GetBuyResource); _sellItem is what the row sells
	/// (GetItemResource).
	/// </summary>
	private IResourceItem _useItem;
	private IResourceItem _sellItem;
	/// <summary>
	/// Row index, returned in every InnClickData so the panel can map it back to its InnSub id and
	/// stock.
	/// </summary>
	private int _seq;
	private System.Action<InnClickData> _clickCallback;

	public void SetInnData(int seq, int innid, int itemNum, System.Action<InnClickData> clickCallback)
	{
		_seq = seq;
		_clickCallback = clickCallback;
		_innId = innid;
		_useItem = Common.Settings.PBSettingsV3.FootholdOperation.InnSub.GetBuyResource(innid);
		_sellItem = Common.Settings.PBSettingsV3.FootholdOperation.InnSub.GetItemResource(innid);
		//if achieve = -1 == always unLock
		bool isActive = InnData.AchieveId == -1 || Common.Data.PBDatas.AchieveData.IsUnlock(InnData.AchieveId);
		// SetResInfo reads LockObj.activeSelf, so the lock state has to be set before it runs.
		LockObj.SetActive(!isActive);

		SetSellItemInfo();
		SetResInfo(itemNum);
	}


	private Common.Settings.TablesV3.FootholdOperationTable.InnSubTable.Row InnData
	{
		get { return Common.Settings.PBSettingsV3.FootholdOperation.InnSub[_innId]; }
	}


	private void SetResInfo(int itemNum)
	{
		// Sold-out is cleared first so an earlier call's state does not linger; only an unlocked
		// row with zero stock sets it again, and locked rows simply get a disabled button.
		SoldOutObj.SetActive(false);
		bool isEnough = true;
		if (!LockObj.activeSelf) //未解鎖不用去抓數值
		{
			if (itemNum == 0)
			{
				isEnough = false;
				SoldOutObj.SetActive(true);
			}
			else
			{
				isEnough = Common.Data.PBDatas.UserData.IsEnoughResource(_useItem);
			}
		}
		else
		{
			isEnough = false;
		}
		RecruitBtn.interactable = isEnough;
		// The cost icon is optional in the prefab; the fee text is still set, for locked rows too.
		if (ResourceImg != null)
		{
			Common.Resource.PBResource.SetResourceImg(ResourceImg, _useItem.ResourceType);
		}
		RecruitFee.text = _useItem.Count.ToString();
	}

	private void SetSellItemInfo()
	{
		SellItemPos.ExRemoveAllChildren();
		_sellItem.AddSmallCardObj(SellItemPos);
		ItemName.text = _sellItem.ResourceName;
	}

	public void OnClickAchieveInfo()
	{
		_clickCallback(new InnClickData(FootholdInnClickType.ACHIEVE, InnData.AchieveId, _seq)); //開解鎖條件
	}

	public void OnClickBuy()
	{
		//驗證或牌已滿
		if (_sellItem.ResourceType == ResourceItemType.CARD && Common.Data.PBDatas.PlayerData.GetPlayerNum >= Common.Data.PBDatas.UserData.MaxCardSlot)
		{
			CommonMessage.NotEnoughPacketSpace();
			return;
		}

		//開啟購買UI
		_clickCallback(new InnClickData(FootholdInnClickType.BUY, InnData.AchieveId, _seq));
	}
}

/// <summary>
/// Carries a row click to the panel: Type picks the action, AchieveId feeds the unlock panel and
/// Seq identifies the row to buy.
/// </summary>
public class InnClickData
{
	public InnClickData(FootholdInnClickType type, int achieveid, int seq)
	{
		Type = type;
		AchieveId = achieveid;
		Seq = seq;
	}
	public FootholdInnClickType Type { get; set; }
	public int AchieveId { get; set; }
	public int Seq { get; set; }
}
