/*
 * Edits the player's alliance settings. Two clones of the shared user data are used: _oldData
 * stays as the baseline, and _data takes every edit from the badge, join-way, power-limit and
 * notice-board controls. Each edit re-runs CheckChange, which enables OK only when something
 * differs and the notice board is not empty. OnChange checks the notice text, then sends only the
 * changed fields. On success those fields are written back into the shared data, the panel closes
 * and the alliance stage refreshes.
 */
using Assets.Alliance.Scripts;
using Assets.Alliance.Scripts.Enums;
using Common.Settings;
using Engine.Net;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;
using Engine.Utility;
using System.Collections;

public class AllianceSettingUI : MonoBehaviour
{
	[Comment("徽章圖", CommentType.Info)]
	public RawImage BadgeImg;

	[Comment("加入方式UI", CommentType.Info)]
	public AllianceAddWayObj AddWayObj;		

	[Comment("戰力條件UI", CommentType.Info)]
	public AllianceLimitObj AddSubObj;

	[Comment("佈告欄輸入元件", CommentType.Info)]
	public AllianceInputTxtObj InputBoardObj;

	[Comment("確定按鈕", CommentType.Info)]
	public ButtonEx2 OkBtn;

    private AllianceUserData _data;
    private AllianceUserData _oldData;

    public static GameObject addObject(GameObject parent)
    {
		var obj = Resources.Load("Alliance/Prefab/AllianceSettingUI", typeof(GameObject)) as GameObject;

		if (obj == null)
		{
			return null;
		}

		var Tar = parent.ExAddChild(obj);

        Tar.transform.GetComponent<AllianceSettingUI>().init();

		return Tar;
	}

    private void init()
    {
        // _oldData serves as the baseline for CheckChange and getChangeData, and _data takes the
        // edits. The shared data is written only after a successful request.
        _oldData = AllianceConfig.ThisUIData.UserDta.DeepClone();
        _data = AllianceConfig.ThisUIData.UserDta.DeepClone();

        AddSubObj.Init(_data.AllianceData.Info.FnNum, AfterAddSubUpdate);
        AddWayObj.Init((int)_data.AllianceData.AddWay, AfterAddWayUpdate);
        InputBoardObj.Set(_data.AllianceData.RecruitBoard, UpdateBoardInput);
        updateBadgeImg();

        CheckChange();
    }

    private void updateBadgeImg()
    {
        BadgeImg.ExSetTexture(AllianceConfig.BadgePath(_data.AllianceData.Info.Badge), 1);
        CheckChange();
    }

    private void UpdateBoardInput()
    {
        _data.AllianceData.RecruitBoard = InputBoardObj.AllianceInpute.text;
        CheckChange();
    }

    private void AfterAddWayUpdate()
    {
        _data.AllianceData.AddWay = (AllianceAddType)AddWayObj.Value;
        CheckChange();
    }

	private void AfterAddSubUpdate()
    {
        // A null limit from the control is stored as 0.
        _data.AllianceData.Info.FnNum = AddSubObj.Value ?? 0;
        CheckChange();
    }

    private void CheckChange()
    {
        // For example, changing only the join way enables the button, but an empty notice board
        // keeps it disabled even when other fields changed.
        OkBtn.interactable = !_oldData.EqualsObject(_data) && !_data.AllianceData.RecruitBoard.ExIsNullOrEmpty();
    }

    //確認修改
    public void OnChange()
    {
        // Only the notice board text is checked here. A match shows a message and sends nothing.
        if (PBSettingsV3.FilterZhTw.checkDirtyWord(_data.AllianceData.RecruitBoard))
        {
            CommonMessage.createOkUI(PBSettingsV3.League.String[283].Msg, null);
        }
        else
        {
            CoroutineV2.Single(CreateAlliance()).Start(this);
        }
    }

    public void OnCancel()
    {
        Destroy(gameObject);
    }

    public void OnChangeBadge()
    {
        // The badge picker reports its choice through UpdateBadgeId, which updates _data, the
        // preview and the button state.
        AllianceBadgeUI.addObject(MainControl.NowCanvas, _data.AllianceData.Info.Id, _data.AllianceData.Info.Badge, UpdateBadgeId);
    }

    private void UpdateBadgeId(int id)
    {
        _data.AllianceData.Info.Badge = id;
        updateBadgeImg();
    }
    
    private IEnumerator CreateAlliance()
    {
        DebugEx.Log("SendRID 459 : 改變聯盟設定");

        // getChangeData builds a new Json on each read. requestData keeps the one that was sent,
        // and the ContainsKey checks below rebuild it from the same _oldData and _data.
        var requestData = getChangeData;
        var req = new RID459Request(requestData);

        yield return NetManager.Send(req);
     
        if (req.IsResultCorrect())
        {
            if (req.Status == 0)
            {
                // Only the fields that were sent are copied back, using the values from the
                // request rather than from the response.
                if (getChangeData.ContainsKey("icon"))
                {
                    AllianceConfig.ThisUIData.UserDta.AllianceData.Info.Badge = (int)requestData["icon"];
                }

                if (getChangeData.ContainsKey("join"))
                {
                    AllianceConfig.ThisUIData.UserDta.AllianceData.AddWay = (AllianceAddType)((int)requestData["join"]);
                }

                if (getChangeData.ContainsKey("restrict"))
                {
                    AllianceConfig.ThisUIData.UserDta.AllianceData.Info.FnNum = (int)requestData["restrict"];
                }

                if (getChangeData.ContainsKey("bb"))
                {
                    AllianceConfig.ThisUIData.UserDta.AllianceData.RecruitBoard = (string)requestData["bb"];
                }

                // The panel is destroyed, then the stage is refreshed after the shared data has
                // been updated.
                OnCancel();
                AllianceController.UpdateStage();
            }
            else
            {
                // Statuses not listed below keep this generic message; statuses 11 to 15 each map
                // to their own message.
                var error = 152;

                switch(req.Status)
                {
                   //聯盟不存在
                    case 11:
                        error = 173;
                        break;
                    //聯盟id重複
                    case 12:
                        error = 174;
                        break;
                    //聯盟總戰範圍錯誤
                    case 13:
                        error = 175;
                        break;
                   //公告字串範圍錯誤
                    case 14:
                        error = 176;
                        break;
                    //不可使用的badge id   OR   enum值錯誤
                    case 15:
                        error = 177;
                        break;
                }
             
                CommonMessage.createOkUI(PBSettingsV3.League.String[error].Msg, null);
            }
        }
    }

	/// <summary>
	/// Compares _data with _oldData field by field. For example, if only the badge changed from 3
	/// to 7, the result holds just icon = 7; with no changes it is empty.
	/// </summary>
	public Json getChangeData
	{
		get
		{
			var result = new Json();
			
			if (_oldData.AllianceData.Info.Badge != _data.AllianceData.Info.Badge)
			{
				result["icon"] = _data.AllianceData.Info.Badge;
			}
			
			if (_oldData.AllianceData.AddWay != _data.AllianceData.AddWay)
			{
				result["join"] = (int)_data.AllianceData.AddWay;
			}
			
			if (_oldData.AllianceData.Info.FnNum != _data.AllianceData.Info.FnNum)
			{
				result["restrict"] = _data.AllianceData.Info.FnNum;
			}
			
			if (_oldData.AllianceData.RecruitBoard != _data.AllianceData.RecruitBoard)
			{
				result["bb"] = _data.AllianceData.RecruitBoard;
			}
			
			return result;
		}
	}
}
