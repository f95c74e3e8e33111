/// <summary>
/// 開啟各個九宮格UI
/// </summary>
public class FootholdOpenUI
{

	public static void OpenFootholdUI(FootholdData data, System.Action CallBack = null)
	{
		// Every panel is parented under the JigsawController object, found by its hierarchy path.
		var topCanvasUi = UnityEngine.GameObject.Find("Canvas/SubUI/JigsawController/");
		// The three battle types share one panel; AllianceBattle opens only a message, and any
		// type not listed opens nothing.
		switch (data.Type)
		{
			case FootholdType.MainBattle:
			case FootholdType.HeroBattle:
			case FootholdType.ActivityBattle:
				FootholdNormalBattleUI.addObject(topCanvasUi, data);
				break;
			case FootholdType.Recruit:
				FootholdRecruitPanel.addObject(topCanvasUi, data);
				break;
			case FootholdType.TreasureBattle:
				FootholdTreasurePanel.addObject(topCanvasUi, data);
				break;
			case FootholdType.Show:
				FootholdBuffPanel.addObject(topCanvasUi, data);
				break;
			case FootholdType.BuyBuff:
				FootholdBuyBuffPanel.addObject(topCanvasUi, data);
				break;
			case FootholdType.Inn:
				FootholdInnlPanel.addObject(topCanvasUi, data);
				break;
			case FootholdType.AllianceBattle:
				CommonMessage.createOkUI(Common.Settings.PBSettingsV3.Map.StringCommon[709].Msg);
				break;
			case FootholdType.RemainBattle:
				FootholdRemainBattleUI.addObject(topCanvasUi, data);
				break;
			case FootholdType.Resource:
				FootholdResourcePanel.addObject(topCanvasUi, data);
				break;
		}
	}
}
