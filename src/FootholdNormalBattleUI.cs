/// <summary>
/// 出現在九宮格的區域，可以選擇關卡。
/// 主線關卡、活動關卡、客棧關卡
/// </summary>
public class FootholdNormalBattleUI : FootholdBattleUIBase
{
	[HeavyDutyInspector.Comment("選單物件", HeavyDutyInspector.CommentType.Info)]
	public UnityEngine.UI.ScrollRectV2_Resource LayoutGroup;
	[HeavyDutyInspector.Comment("主線關", HeavyDutyInspector.CommentType.Info)]
	public UnityEngine.GameObject NormalBattle;
	[HeavyDutyInspector.Comment("英雄關", HeavyDutyInspector.CommentType.Info)]
	public UnityEngine.GameObject HeroBattle;
	[HeavyDutyInspector.Comment("活動關", HeavyDutyInspector.CommentType.Info)]
	public UnityEngine.GameObject ActivityBattle;
	[HeavyDutyInspector.Comment("活動關(秘界之鑰)", HeavyDutyInspector.CommentType.Info)]
	public UnityEngine.GameObject EventKeyObj;
	[HeavyDutyInspector.Comment("活動關(秘界之鑰)Icon", HeavyDutyInspector.CommentType.Info)]
	public UnityEngine.UI.RawImage EventKeyIcon;
	[HeavyDutyInspector.Comment("活動關(秘界之鑰)數量文字", HeavyDutyInspector.CommentType.Info)]
	public UnityEngine.UI.Text EventKeyTxt;
	[HeavyDutyInspector.Comment("活動關(秘界之鑰)提示文字", HeavyDutyInspector.CommentType.Info)]
	public UnityEngine.UI.Text KeyHintTxt;
	[HeavyDutyInspector.Comment("通關三星條件按鈕切換文字", HeavyDutyInspector.CommentType.Info)]
	public UnityEngine.UI.Text CoditionTxt;

	/// <summary>
	/// Toggled by OnClickShowCondition and passed into every row; updateUIInfo resets it to false.
	/// </summary>
	private bool _modeFlag; //switch check

	public static UnityEngine.GameObject addObject(UnityEngine.GameObject parent, FootholdData data)
	{
		// All three battle types share this prefab: its type sections are hidden first, and only
		// the one matching data.Type is turned on.
		UnityEngine.Object o = UnityEngine.Resources.Load("Jigsaw/Prefab/foothold/FootholdBattleUI", typeof(UnityEngine.GameObject));

		var go = parent.ExAddChild((UnityEngine.GameObject)o);
		var fbu = go.transform.GetComponent<FootholdNormalBattleUI>();
		// ActivityObj is hidden before init runs; the four type sections are hidden after it.
		fbu.ActivityObj.SetActive(false);
		fbu.init(data);
		fbu.NormalBattle.SetActive(false);
		fbu.HeroBattle.SetActive(false);
		fbu.ActivityBattle.SetActive(false);
		fbu.EventKeyObj.SetActive(false);
		// Types other than these three leave every section hidden.
		switch (data.Type)
		{
			case FootholdType.MainBattle:
				fbu.NormalBattle.SetActive(true);
				var pos = fbu.NormalBattle.transform.FindChild("pos").gameObject;
				pos.ExRemoveAllChildren();
				FootholdBase.AddIcon(pos, FootholdType.MainBattle, FootholdActivityType.Nil);
				break;

			case FootholdType.HeroBattle:
				var hpos = fbu.HeroBattle.transform.FindChild("container").gameObject;
				hpos.ExRemoveAllChildren();
				// The doll comes from the HeroId of the Hero battle row for data.Id.
				var hero = new Common.Players.PlayerBase(Common.Settings.PBSettingsV3.FootholdBattle.Hero[data.Id].HeroId);
				hero.AddDollObj(hpos);
				fbu.HeroBattle.SetActive(true);
				//如果是英雄副本
				if (Common.Settings.PBSettingsV3.Map.Jigsaw[data.JigsawId].MapId == 6011)
				{
					// CheckShowToken uses its parameter as a FootholdBattle.List key; the hero
					// case passes the row's BattleId there.
					CheckShowToken(fbu, Common.Settings.PBSettingsV3.FootholdBattle.Hero[data.Id].BattleId);
				}
				break;

			case FootholdType.ActivityBattle:
				var activityUI = fbu.ActivityBattle;
				// The activity type comes from the player's jigsaw record, using its FHData.Id as
				// the Ocean row key.
				var fInfo = Common.Data.PBDatas.JigsawData.GetSingleJigsawById(data.JigsawId);
				var a_pos = activityUI.transform.FindChild("pos").gameObject;
				a_pos.ExRemoveAllChildren();
				FootholdBase.AddIcon(a_pos, data.Type, Common.Settings.PBSettingsV3.FootholdBattle.Ocean[fInfo.FHData.Id].FhType);

				activityUI.SetActive(true);
				// EVENT_KEY activities show the player's EventKey count with a hint but keep the
				// icon as it was; all other activity types go through the token check.
				if (Common.Settings.PBSettingsV3.FootholdBattle.Ocean[fInfo.FHData.Id].FhType == FootholdActivityType.EVENT_KEY)
				{
					fbu.EventKeyObj.SetActive(true);
					fbu.KeyHintTxt.text = Common.Settings.PBSettingsV3.String[1688].Msg;
					fbu.EventKeyTxt.text = StringExtension.ExCombineString(Common.Settings.PBSettingsV3.String[1685].Msg, Common.Data.PBDatas.UserData.EventKey.ToString());
				}
				else
				{
					CheckShowToken(fbu, fInfo.FHData.JigsawId);
				}
				break;
		}
		return go;
	}

	private static void CheckShowToken(FootholdNormalBattleUI battleUI, int jigsawId)
	{
		// Only the first BattleSet entry decides whether a token counter appears.
		int battleid = (int)Common.Settings.PBSettingsV3.FootholdBattle.List[jigsawId].BattleSet[0];
		ResourceItemType myReward = (ResourceItemType)Common.Settings.PBSettingsV3.FootholdBattle.ListSub[battleid].ResourceType;
		// For a TOKEN reward, the counter shows how many of that SubResource token the player
		// holds, with an empty hint and the token icon; otherwise EventKeyObj stays hidden from
		// addObject.
		if (myReward == ResourceItemType.TOKEN)
		{
			battleUI.EventKeyObj.SetActive(true);
			battleUI.KeyHintTxt.text = string.Empty;
			battleUI.EventKeyTxt.text = StringExtension.ExCombineString(Common.Settings.PBSettingsV3.String[1685].Msg, Common.Data.PBDatas.UserData.GetToken(Common.Settings.PBSettingsV3.FootholdBattle.ListSub[battleid].SubResource).ToString());
			Common.Resource.PBResource.SetResourceImg(battleUI.EventKeyIcon, (ResourceItemType)Common.Settings.PBSettingsV3.FootholdBattle.ListSub[battleid].ResourceType, Common.Settings.PBSettingsV3.FootholdBattle.ListSub[battleid].SubResource);
		}
	}

	//update all info
	protected override void updateUIInfo()
	{
		_modeFlag = false;

		LayoutGroup.itemCount = _battleData.GetSubStageLength;
		updateConditionTxt();
	}

	#region LayoutGroup 呼叫 start

	public void SetSubStateBox(int index, UnityEngine.GameObject go) //index //go
	{
		// Settings index is 1-based and the list index is 0-based, so row 0 passes 1.
		int pBSettingIndex = index + 1;
		int countid = System.Convert.ToInt32(_battleData.GetSubID(index)); //countid
		var stateJson = _battleData.GetStarsStatus(countid); //stars
		bool isWinState = _battleData.IsWinStage(index); //isWin
		go.GetComponent<FootholdBattleInfo>().SetSubStateData(isWinState, pBSettingIndex, countid, stateJson, _modeFlag, OnClickStage, activityType);
	}
	#endregion

	public void OnClickShowCondition()
	{
		_modeFlag = !_modeFlag;
		// Reassigning the same length makes the list fill its rows again, so they pick up the
		// flipped mode.
		LayoutGroup.itemCount = _battleData.GetSubStageLength;
		updateConditionTxt();
	}

	private void updateConditionTxt()
	{
		int id = !_modeFlag ? 1689 : 1690;
		CoditionTxt.text = Common.Settings.PBSettingsV3.String[id].Msg;
	}
}
