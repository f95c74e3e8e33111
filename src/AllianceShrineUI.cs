/*
 * Hosts the alliance shrine screen. It shows one sub-view under UIPos, chosen by the shared
 * ShrineData.UIType, and a title bar whose return button steps back. To switch views inside the
 * screen, the code sets UIType and calls updateUI. From outside, GoToTarget sets the type and asks
 * AllianceController to rebuild the stage. Because the type lives in AllianceConfig's shared data,
 * it outlasts this object being rebuilt.
 */
using Assets.Alliance.Scripts;
using Assets.Alliance.Scripts.Enums;
using Common.Settings;
using UnityEngine;

public class AllianceShrineUI : MonoBehaviour
{
    [HeavyDutyInspector.Comment("UI容器", HeavyDutyInspector.CommentType.Info)]
    public GameObject UIPos;

    public static GameObject addObject(GameObject parent)
    {
        var uiRec = Resources.Load("Alliance/Prefab/AllianceShrineUI", typeof(GameObject)) as GameObject;
        if (uiRec == null)
        {
            return null;
        }
        var temp = parent.ExAddChild(uiRec);
        temp.transform.GetComponent<AllianceShrineUI>().init();
        return temp;
    }

    /// <summary>
    /// Draws the sub-view before creating the title, and passes guide pointer data for the shrine
    /// page to the title.
    /// </summary>
    private void init()
    {
        updateUI();

        var pointerData = new GuideBook.GuideBookPointerData(GuideBook.MainPageType.ALLIANCE, GuideBook.SubPageType.AllianceShrine, 1);
        GuideOperatePanel.ChcekCreateOperate(MainControl.NowCanvas, GuideBook.SubPageType.AllianceShrine);

        UITitle.CreateTitle(gameObject, PBSettingsV3.League.String[103].Msg, OnReturn, pointerData);
    }

    public System.Action OnReturn
    {
        get
        {
            // From MAIN, returning goes to the alliance lobby. From DONATE or EXCHANGE, it goes
            // back to MAIN and redraws in place.
            return delegate()
            {
                switch (UIData.UIType)
                {
                    case ShrineUIType.MAIN:
                        AllianceConfig.ThisUIData.InAllianceType = InUIType.LOBBY;
                        AllianceController.UpdateStage();
                        break;

                    case ShrineUIType.DONATE:
                        UIData.UIType = ShrineUIType.MAIN;
                        updateUI();
                        break;

					case ShrineUIType.EXCHANGE:
						UIData.UIType = ShrineUIType.MAIN;
	                  updateUI();
   	                break;
                }
            };
        }
    }

    private AllianceShrineData UIData
    {
        get
        {
            return AllianceConfig.ThisUIData.ShrineData;
        }
    }

    private void updateUI()
    {
        // Old children are removed first, so only one sub-view exists at a time; a type with no
        // case leaves UIPos empty.
        UIPos.ExRemoveAllChildren();
        switch (UIData.UIType)
        {
            case ShrineUIType.MAIN:
                AllianceShrineMainUI.addObject(UIPos);
                break;

            case ShrineUIType.DONATE:
                AllianceShrineDonateUI.addObject(UIPos);
                break;

            case ShrineUIType.EXCHANGE:
                AllianceShrineExchangeUI.addObject(UIPos);
                break;
        }
    }

    /// <summary>
    /// Sets the shared type and goes through AllianceController.UpdateStage rather than calling
    /// updateUI, so no UI instance is needed.
    /// </summary>
    public static void GoToTarget(ShrineUIType type)
    {
        AllianceConfig.ThisUIData.ShrineData.UIType = type;
        AllianceController.UpdateStage();
    }
}
