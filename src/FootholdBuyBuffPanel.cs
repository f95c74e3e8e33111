/// <summary>
/// Panel for buying a timed buff at a foothold. addObject loads the prefab under a parent and calls
/// init with the foothold data. AfterInit then fills the region, cost, icon and duration texts from
/// the Buybuff settings row for _info.Id. If the active temple buff is the same buff this foothold
/// sells, the panel enters countdown mode: the buy button is locked and the remaining time updates
/// every second. Otherwise the button is enabled only when the player holds enough of the cost
/// resource. A purchase goes from OnBuyBuff, through a warning panel when any buff is active, to
/// the RID92 coroutine. OnDisable stops both the coroutine and the timer.
/// </summary>
public class FootholdBuyBuffPanel : FootholdUIBase
{
	[HeavyDutyInspector.Comment("全域/區域", HeavyDutyInspector.CommentType.Info)]
	public UnityEngine.UI.Text AreaTxt;
	[HeavyDutyInspector.Comment("全域/區域底圖", HeavyDutyInspector.CommentType.Info)]
	public UnityEngine.UI.Image AreaImg;
	[HeavyDutyInspector.Comment("資源容器", HeavyDutyInspector.CommentType.Info)]
	public UnityEngine.GameObject ResObj;
	[HeavyDutyInspector.Comment("資源名稱", HeavyDutyInspector.CommentType.Info)]
	public UnityEngine.UI.Text ResourceNameTxt;
	[HeavyDutyInspector.Comment("資源數量", HeavyDutyInspector.CommentType.Info)]
	public UnityEngine.UI.Text ResourceCostTxt;
	[HeavyDutyInspector.Comment("Buff Name", HeavyDutyInspector.CommentType.Info)]
	public UnityEngine.UI.Text BuffNameTxt;
	[HeavyDutyInspector.Comment("Buff 數量", HeavyDutyInspector.CommentType.Info)]
	public UnityEngine.UI.Text BuffTimeTxt;
	[HeavyDutyInspector.Comment("屬性 (0官廳類,1能力,2打寶率,3銀幣獲取)", HeavyDutyInspector.CommentType.Info)]
	public UnityEngine.UI.Image UIBuff;
	[HeavyDutyInspector.Comment("Buff 倒數", HeavyDutyInspector.CommentType.Info)]
	public UnityEngine.GameObject CountDownObj;
	[HeavyDutyInspector.Comment("倒數介面 Buff Name", HeavyDutyInspector.CommentType.Info)]
	public UnityEngine.UI.Text CountBuffNameTxt;
	[HeavyDutyInspector.Comment("倒數介面 Buff Time", HeavyDutyInspector.CommentType.Info)]
	public UnityEngine.UI.Text CountBuffCountTxt;
	[HeavyDutyInspector.Comment("購買按鈕", HeavyDutyInspector.CommentType.Info)]
	public UnityEngine.UI.ButtonEx2 BuyButton;
	/// <summary>
	/// Buff definition created on the first read of BuffConfigData and reused for every later read.
	/// </summary>
	private Common.MaterialItem.BuffItemBase _buff;

	public static UnityEngine.GameObject addObject(UnityEngine.GameObject parent, FootholdData data)
	{
		// The component fetched after ExAddChild must sit on the root of this prefab, or
		// GetComponent returns null and the init call throws.
		UnityEngine.Object o = UnityEngine.Resources.Load("Jigsaw/Prefab/foothold/FootholdBuyBuffPanel", typeof(UnityEngine.GameObject));

		var go = parent.ExAddChild((UnityEngine.GameObject)o);
		go.transform.GetComponent<FootholdBuyBuffPanel>().init(data);
		return go;
	}

	protected override bool CheckUpdate
	{
		// Fixed at false; the countdown text is refreshed by the timer from setTimerCount instead.
		get { return false; }
	}

	protected override void AfterInit()
	{
		// Only Global maps to 1566; every other region type uses 1567.
		int jsid = BuffConfigData.RegionType != BuffRegionType.Global ? 1567 : 1566; //全域區域
		AreaTxt.text = Common.Settings.PBSettingsV3.String[jsid].Msg;
		JigsawController.Instance.SourceManager.RegionBgSetting.Set(AreaImg, BuffConfigData.RegionType);

		// Cost resource for this foothold's Buybuff row; IsResEnough looks up the same row, so the
		// shown cost and the affordability check agree.
		var item = Common.Settings.PBSettingsV3.FootholdOperation.Buybuff.GetBuffResource(_info.Id);
		// Clears the container first so a repeated AfterInit does not stack a second icon.
		ResObj.ExRemoveAllChildren();
		item.AddIconObj(ResObj);
		ResourceNameTxt.text = item.ResourceName;

		//資源是否足夠
		jsid = IsResEnough ? 1583 : 1606;
		// jsid is reused from the region lookup, now choosing a prefix by affordability, so the
		// cost line itself shows whether the player can pay.
		ResourceCostTxt.text = StringExtension.ExCombineString(Common.Settings.PBSettingsV3.String[jsid].Msg, item.Count); //花費數量
		MainControl.Instance.SourceManager.BuffIconSetting.Set(UIBuff, BuffConfigData.BuffType);
		BuffNameTxt.text = BuffConfigData.Name;
		// ConfigBuffTime is multiplied by 60 before formatting, so it is treated as minutes: 90
		// becomes 5400 seconds.
		BuffTimeTxt.text = StringExtension.ExCombineString(Common.Settings.PBSettingsV3.String[1584].Msg, NumberExtension.ExFormatTimeHHMMSS(BuffConfigData.ConfigBuffTime * 60));
		//倒數
		CountBuffNameTxt.text = BuffConfigData.Name;
		// Stays true unless countdown mode was entered, because CheckUserResource would otherwise
		// re-enable the button that countdown mode just locked.
		bool checkSource = true;
		// Countdown applies only when a temple buff is active and its Id equals BuyBuffId; a
		// different active buff leaves the panel buyable.
		if (Common.Data.PBDatas.BuffData.TempleBuff != null)
		{
			if (Common.Data.PBDatas.BuffData.TempleBuff.Id == BuyBuffId)
			{
				SetCoutMode();
				checkSource = false;
			}
			else
			{
				CountDownObj.SetActive(false);
			}
		}
		else
		{
			CountDownObj.SetActive(false);
		}

		if (checkSource)
		{
			CheckUserResource();
		}
	}

	/// <summary>
	/// Writes the remaining time at once, since the first timer tick comes a second later, then
	/// locks buying while this buff runs.
	/// </summary>
	private void SetCoutMode()
	{
		CountBuffCountTxt.text = NumberExtension.ExFormatTimeHHMMSS(Common.Data.PBDatas.BuffData.TempleBuff.BuffTime);
		BuyButton.interactable = false;
		CountDownObj.SetActive(true);
		setTimerCount();
	}

	/// <summary>
	/// Called only outside countdown mode: at init, and when the timer finds the temple buff gone.
	/// </summary>
	private void CheckUserResource()
	{
		BuyButton.interactable = IsResEnough;
	}

	/// <summary>
	/// Equal amounts count as enough: a cost of 50 with 50 owned returns true, and 49 owned returns
	/// false.
	/// </summary>
	private bool IsResEnough
	{
		get
		{
			//看持有資源
			var item = Common.Settings.PBSettingsV3.FootholdOperation.Buybuff.GetBuffResource(_info.Id);
			int ownCount = Common.Data.PBDatas.UserData.GetUserResourceNum(item);
			return item.Count <= ownCount;
		}
	}

	private int BuyBuffId
	{
		// Compared against the active temple buff's Id, and used to build BuffConfigData.
		get { return Common.Settings.PBSettingsV3.FootholdOperation.Buybuff[_info.Id].BuffId; }
	}

	public Common.MaterialItem.BuffItemBase BuffConfigData
	{
		get
		{
			if (_buff == null)
			{
				_buff = new Common.MaterialItem.BuffItemBase(BuyBuffId);
			}
			return _buff;
		}
	}


	#region timer

	/// <summary>
	/// Any timer already registered for this component is removed first, so the second SetCoutMode
	/// call after a purchase leaves a single 1-second timer.
	/// </summary>
	private void setTimerCount()
	{
		TimerEx.RemoveTimer(this);
		TimerEx.OnTimer(this, 1f,
			(float x) =>
			{
				// While any temple buff exists, the text tracks its BuffTime; once it is cleared,
				// the panel leaves countdown mode, stops ticking and re-checks whether the player
				// can pay.
				if (Common.Data.PBDatas.BuffData.TempleBuff != null)
				{
					CountBuffCountTxt.text = NumberExtension.ExFormatTimeHHMMSS(Common.Data.PBDatas.BuffData.TempleBuff.BuffTime);
				}
				else
				{
					CountDownObj.SetActive(false);
					TimerEx.RemoveTimer(this);
					CheckUserResource();
				}
			}
			);
	}

	#endregion

	#region UIevent

	/// <summary>
	/// Any active temple buff, matching or not, sends the purchase through
	/// FootholdBuffWarningPanel, with BuyBuffRequest as its callback; with none active the request
	/// starts at once.
	/// </summary>
	public void OnBuyBuff()
	{
		//已經有buff 給個警告
		if (Common.Data.PBDatas.BuffData.TempleBuff != null)
		{
			FootholdBuffWarningPanel.addObject(MainControl.NowCanvas, _info, BuyBuffRequest);
		}
		else
		{
			CoroutineV2.Single(BuyBuffItem()).Start(this);
		}
	}

	private void BuyBuffRequest()
	{
		CoroutineV2.Single(BuyBuffItem()).Start(this);
	}

	//購買 屬性加成 點選按鈕
	public System.Collections.IEnumerator BuyBuffItem()
	{
		DebugEx.Log("SendRID92 : 購買buff");
		// Only the foothold's JigsawId is sent with the request.
		RID92Request req = new RID92Request(_info.JigsawId);
		yield return Engine.Net.NetManager.Send(req);
		// When IsResultCorrect is false, no message is shown and the panel is left as it was.
		if (req.IsResultCorrect())
		{
			if (req.Status == (int)RID92Request.ResultType.SUCCESS)
			{
				//set date on here
				Engine.Resource.ResourceManager.AddResourceItemsFromServer(req.Result);
				// Countdown mode starts right after the server items are applied, locking the
				// button and starting the timer.
				SetCoutMode();
			}
			else
			{
				// Statuses other than LOCK and NO_RESOURCE fall back to message row 16004.
				int error = 16004;
				switch (req.Status)
				{
					case (int)RID92Request.ResultType.LOCK:
						error = 1571;
						break;
					case (int)RID92Request.ResultType.NO_RESOURCE:
						error = 1585;
						break;
				}
				CommonMessage.createOkUI(Common.Settings.PBSettingsV3.String[error].Msg);
			}
		}
	}
	#endregion


	/// <summary>
	/// Stops the purchase coroutine and the countdown timer so neither keeps updating this panel
	/// after it is disabled.
	/// </summary>
	void OnDisable()
	{
		CoroutineV2.StopCoroutinesBy(this);
		TimerEx.RemoveTimer(this);
	}
}
