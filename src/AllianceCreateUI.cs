/*
 * Builds the create-alliance panel from a prefab. init creates an AllianceCreateData and wires
 * each input widget with a callback that writes into it. Most callbacks then recheck IsFieldOk to
 * enable or disable the OK button. The level and money requirements from League Fixed entries 5
 * and 4 are compared with the user's data and shown with a colour prefix and an icon. OnCreate
 * filters the name and board text, then sends request 451. On success it refreshes own info
 * through AllianceController, redraws the stage and destroys the panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Engine.Utility;
using Engine;
using Engine.Net;
using Common;
using Common.Data;
using Common.Settings;
using Assets.Alliance.Scripts;
using Assets.Alliance.Scripts.Enums;
using HeavyDutyInspector;

public class AllianceCreateUI : MonoBehaviour {
    /// <summary>
    /// Indexed by a bool converted to 0 or 1, so this array needs at least two sprites, with the
    /// requirement-met icon at index 1.
    /// </summary>
    [Comment("是否符合 ICON圖",CommentType.Info)]
    public Sprite[] FitIcons;
    [Comment("等級要求圖",CommentType.Info)]
    public Image LevelImg;
    [Comment("等級要求",CommentType.Info)]
    public Text LevelTxt;
    [Comment("金錢要求圖",CommentType.Info)]
    public Image MoneyImg;
    [Comment("金錢要求",CommentType.Info)]
    public Text MoneyTxt;
    [Comment("徽章圖",CommentType.Info)]
    public RawImage BadgeImg;
    [Comment("加入方式UI",CommentType.Info)]
    public AllianceAddWayObj AddWayObj;
    [Comment("戰力條件UI",CommentType.Info)]
    public AllianceLimitObj AddSubObj;
    [Comment("名字輸入元件",CommentType.Info)]
    public AllianceInputTxtObj InputNameObj;
    [Comment("佈告欄輸入元件",CommentType.Info)]
    public AllianceInputTxtObj InputBoardObj;
    [Comment("確定按鈕",CommentType.Info)]
    public ButtonEx2 OkBtn;

    /// <summary>
    /// Holds every field sent in request 451; the UI callbacks only write into it.
    /// </summary>
    private AllianceCreateData _data;

    public static GameObject addObject(GameObject parent)
    {
        // Returns null when the prefab cannot be loaded. Otherwise init runs before the object is
        // returned, so callers get a filled panel.
        GameObject obj = Resources.Load("Alliance/Prefab/AllianceCreateUI", typeof(GameObject)) as GameObject;
        if (obj == null) return null;
        GameObject go = parent.ExAddChild(obj);
        go.transform.GetComponent<AllianceCreateUI>().init();
        return go;
    }

    void init()
    {
        _data = new AllianceCreateData();
        AddSubObj.Init(_data.Limit, AfterAddSubUpdate);
        AddWayObj.Init((int)_data.AddWay, AfterAddWayUpdate);
        InputNameObj.Init(PBSettingsV3.League.String[251].Msg, UpdateAllianceName);
        InputBoardObj.Init(PBSettingsV3.League.String[272].Msg, UpdateBoardInput);
        // Until the player types, the board content is the placeholder text, which
        // InputBoardObj.Init has just set to League entry 273.
        _data.BoardContent = InputBoardObj.InputDefault.text ;
        int ableLevel = PBSettingsV3.League.Fixed[5].Value;
        bool fitLevel = PBDatas.UserData.Level >= ableLevel;
        string levelStr = PBSettingsV3.League.String[269].Msg.ExCombineString(ableLevel.ToString());
        // The prefix is entry 273 when the requirement is met and 274 when it is not, followed by
        // the requirement text.
        LevelTxt.text = fitColorStr(fitLevel).ExCombineString(levelStr);
        // Convert.ToInt16(true) is 1, so a level at or above the requirement shows FitIcons[1].
        LevelImg.ExSetSprite(FitIcons[Convert.ToInt16(fitLevel)]);
        int ableMoney = PBSettingsV3.League.Fixed[4].Value;
        bool fitMoney = PBDatas.UserData.Money >= ableMoney;
        string moneyStr = ableMoney.ExFormatNumberWithComma();
        MoneyTxt.text = fitColorStr(fitMoney).ExCombineString(moneyStr);
        MoneyImg.ExSetSprite(FitIcons[Convert.ToInt16(fitMoney)]);

        CheckCanCreate();
        updateBadgeImg();
    }

    private void updateBadgeImg()
    {
        BadgeImg.ExSetTexture(AllianceConfig.BadgePath(_data.BadgeId), 1, Engine.Datas.StorageType.WeakSave);
    }

    private string fitColorStr(bool status)
    {
        int num = status ? 273 : 274;
        return  PBSettingsV3.League.String[num].Msg;
    }

    private void UpdateAllianceName()
    {
        // Spaces are stripped only in the stored name, so typing "My Guild" stores "MyGuild" while
        // the field still shows the spaces.
        string tmp = InputNameObj.AllianceInpute.text.Replace(" ", string.Empty);
        _data.AllianceName = tmp;
        CheckCanCreate();
    }

    private void UpdateBoardInput()
    {
        _data.BoardContent = InputBoardObj.AllianceInpute.text;
        CheckCanCreate();
    }

    private void AfterAddWayUpdate()
    {
        _data.AddWay = (AllianceAddType)AddWayObj.Value;
        CheckCanCreate();
    }

    void CheckCanCreate()
    {
        OkBtn.interactable = _data.IsFieldOk;
    }

    /// <summary>
    /// Unlike the other callbacks, this one does not recheck the OK button.
    /// </summary>
    private void AfterAddSubUpdate()
    {
        _data.Limit = AddSubObj.Value;
    }

    public void OnCreate()
    {
        // The name must pass the dirty-word filter and the special-symbol check (entry 151 on
        // failure). The board text only goes through the dirty-word filter (entry 283). The
        // request is sent only when both pass.
        if (PBSettingsV3.FilterZhTw.checkDirtyWord(_data.AllianceName)||_data.AllianceName.ExIncludeSpecialSymbol())//字串過濾
        {
            CommonMessage.createOkUI(PBSettingsV3.League.String[151].Msg);
        }else if (PBSettingsV3.FilterZhTw.checkDirtyWord(_data.BoardContent)){
            CommonMessage.createOkUI(PBSettingsV3.League.String[283].Msg);
        }else{
            CoroutineV2.Single(CreateAlliance()).Start(this);
        }
    }

    public void OnCancel()
    {
        GameObject.Destroy(this.gameObject);
    }

    public void OnChangeBadge()
    {
        // Opens the badge picker on the main canvas with the current badge. The chosen id comes
        // back through UpdateBadgeId, which also reloads the preview.
        AllianceBadgeUI.addObject(MainControl.NowCanvas, 0, _data.BadgeId, UpdateBadgeId);
    }

    private void UpdateBadgeId(int id)
    {
        _data.BadgeId = id;
        updateBadgeImg();
    }

    private IEnumerator CreateAlliance()
    {
        DebugEx.Log("SendRID 451 : 建立聯盟");
        RID451Request req = new RID451Request(_data);
        yield return NetManager.Send(req);
        if (req.IsResultCorrect())
        {
            if (req.Status == 0)
            {
                yield return CoroutineV2.StartCoroutine(AllianceController.MyAllianceInfo());
                AllianceController.UpdateStage();
                OnCancel();
            }else{
                int error = 152;
                // Statuses 11 to 17 map to entries 159 to 165; for example, status 17 shows entry
                // 165. Any other status keeps 152.
                switch (req.Status)
                {
                    case 11:
                        error = 159;
                        break;
                    case 12:
                        error = 160;
                        break;
                    case 13:
                        error = 161;
                        break;
                    case 14:
                        error = 162;
                        break;
                    case 15:
                        error = 163;
                        break;
                    case 16:
                        error = 164;
                        break;
                    case 17:
                        error = 165;
                        break;
                }
                CommonMessage.createOkUI(PBSettingsV3.League.String[error].Msg);
            }
        }
    }
}
