/// <summary>
/// Inn panel for a foothold. AfterInit reads the Inn settings row for _info.Id, whose Item array
/// holds one InnSub id per row, then sets the list length and refreshes the header. The list calls
/// SetUnlockBox for each row, pairing that row's InnSub id with the stock held in _info.Data at the
/// same index. Row clicks come back through ItemClick, which either opens an achievement unlock
/// panel or sends an RID75 purchase. A successful purchase lowers the local stock, resets the list,
/// applies the server rewards, shows the drawn card and refreshes the header. The header notifies
/// the jigsaw controller with FH_INN_UPDATE.
/// </summary>
public class FootholdInnlPanel : FootholdUIBase
{
	[HeavyDutyInspector.Comment("選單物件", HeavyDutyInspector.CommentType.Info)]
	public UnityEngine.UI.ScrollRectV2_Resource LayoutGroup;
	[HeavyDutyInspector.Comment("酒館狀態", HeavyDutyInspector.CommentType.Info)]
	public UnityEngine.UI.Image InnImg;
	[HeavyDutyInspector.Comment("酒館狀態資源", HeavyDutyInspector.CommentType.Info)]
	public UnityEngine.UI.Image[] InnImgResource;

	/// <summary>
	/// InnSub ids indexed by row; the same indices key the stock in _info.Data.
	/// </summary>
	private Json _items;

	public static UnityEngine.GameObject addObject(UnityEngine.GameObject parent, FootholdData data)
	{
		UnityEngine.Object o = UnityEngine.Resources.Load("Jigsaw/Prefab/foothold/FootholdInnlPanel", typeof(UnityEngine.GameObject));

		var go = parent.ExAddChild((UnityEngine.GameObject)o);
		go.transform.GetComponent<FootholdInnlPanel>().init(data);
		return go;
	}

	protected override bool CheckUpdate
	{
		get { return true; }
	}

	protected override void AfterInit()
	{
		_items = Common.Settings.PBSettingsV3.FootholdOperation.Inn[_info.Id].Item;
		updateLayoutGroup();
		updateTitle();
	}

	private void updateTitle()
	{
		// checkSoldOut converts to 1 when sold out and 0 otherwise, so InnImgResource needs two
		// entries, with index 1 as the sold-out image.
		InnImg.ExSetSprite(InnImgResource[System.Convert.ToInt16(checkSoldOut)].sprite);

		//更新紅點 告訴jigsaw
		var uiData = (Assets.Common.Scripts.Datas.UIData.JigsawUIData)Common.Data.PBDatas.UIDatas.UI(SID.JigsawController);
		uiData.JigsawEvent.DispatchCallback(JigsawDataType.FH_INN_UPDATE, _info.Id);
	}

	/// <summary>
	/// 1 賣完了
	/// </summary>
	private bool checkSoldOut
	{
		get
		{
			// With no stock data, the inn counts as not sold out.
			if (_info.Data == null)
				return false;

			// Sold out only if every row is unlocked and at zero: stocks 0,0,2 return false, as
			// does a locked row at 0, while 0,0,0 with all rows unlocked returns true.
			foreach (var item in _info.Data)
			{
				//有未解開的就代表還有得買 滿糟ㄉ
				if (IsUnLock(int.Parse(item.Key)) == false)
				{
					return false;
				}
				//還有報則不符合
				if (int.Parse((string)item.Value) > 0)
				{
					return false;
				}
			}

			return true;
		}
	}

	private bool IsUnLock(int index)
	{
		// index is a row position, mapped to an InnSub id through _items before its AchieveId is
		// read.
		int subid = (int)_items[index];
		var subdata = Common.Settings.PBSettingsV3.FootholdOperation.InnSub[subid];
		//if achieve = -1 == always unLock
		bool isActive = subdata.AchieveId == -1 || Common.Data.PBDatas.AchieveData.IsUnlock(subdata.AchieveId);
		return isActive;
	}

	void OnDisable()
	{
		CoroutineV2.StopCoroutinesBy(this);
	}


	#region UIevent

	private void ItemClick(InnClickData data)
	{
		switch (data.Type)
		{
			case FootholdInnClickType.ACHIEVE:
				// AfterUnlockUpdate is handed over so that, when called, the list length is reset
				// and rows are set up again.
				AchieveCommonLockPanel.addObject(data.AchieveId, AfterUnlockUpdate, gameObject);
				break;
			case FootholdInnClickType.BUY:
				CoroutineV2.Single(RequestBuyInnItem(data.Seq)).Start(this);
				break;
		}
		
	}

	private void updateLayoutGroup()
	{
		// Row count comes from the settings ItemCount, so _items and _info.Data need at least that
		// many entries for SetUnlockBox's indexing.
		LayoutGroup.itemCount = Common.Settings.PBSettingsV3.FootholdOperation.Inn[_info.Id].ItemCount;
	}

	private void AfterUnlockUpdate()
	{
		updateLayoutGroup();
	}


	//layout group 呼叫
	public void SetUnlockBox(int index, UnityEngine.GameObject go) //index 當前第幾個 go  當前obj
	{
		go.GetComponent<FootholdInnlItem>().SetInnData(index, (int)_items[index], (int)_info.Data[index], ItemClick);
	}
	#endregion

	private System.Collections.IEnumerator RequestBuyInnItem(int seq)
	{
		DebugEx.Log("SendRID75 : 酒館商品狀態");
		// Sends the foothold's JigsawId and the InnSub id for the clicked row.
		RID75Request req = new RID75Request(_info.JigsawId, (int)_items[seq]);
		yield return Engine.Net.NetManager.Send(req);
		if (req.IsResultCorrect())
		{
			if (req.Status == (int)RID75Request.ResultType.SUCCESS)
			{
				//update data
				_info.Data[seq] = (int)_info.Data[seq] - 1;
				updateLayoutGroup();
				//set date on here
				Engine.Resource.ResourceManager.AddResourceItemsFromServer(req.Result["p"]);
				Engine.Resource.ResourceManager.AddResourceItemsFromServer(req.Result["c"]);

				// The first entry of the "c" results is the item shown in the draw presentation.
				var item = Engine.Resource.ResourceManager.GetResoureItemFromServer(req.Result["c"][0]);
				DrawCardShowUp.initialAndShow(MainControl.NowCanvas, item);
				updateTitle();
			}
			else if (req.Status == (int)RID75Request.ResultType.OVER_LIMIT)
			{
				// Over the limit, the player gets the same full-inventory message as the
				// client-side card slot check.
				CommonMessage.NotEnoughPacketSpace();
			}
			else
			{
				// Statuses other than LOCK and NO_RESOURCE fall back to message row 16004.
				int error = 16004;
				switch (req.Status)
				{
					case (int)RID75Request.ResultType.LOCK:
						error = 1571;
						break;
					case (int)RID75Request.ResultType.NO_RESOURCE:
						error = 1585;
						break;
				}
				CommonMessage.createOkUI(Common.Settings.PBSettingsV3.String[error].Msg);
			}
		}
	}
}
