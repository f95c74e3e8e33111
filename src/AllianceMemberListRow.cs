/*
 * Shows one alliance member in a list: SetInfo alternates the background by index parity and fills
 * position, name, level and total donation. In settings mode a click stops the parent scroll view
 * and opens the member settings panel with this row; otherwise it opens a player preview for the
 * member's AId. The callback given to SetInfo is run through UpdateList to refresh the list.
 */
using System;
using Common.Settings;
using UnityEngine;
using UnityEngine.UI;

public class AllianceMemberListRow : MonoBehaviour
{
    [HeavyDutyInspector.Comment("職位", HeavyDutyInspector.CommentType.Info)] public Text PosittionTxt;
    [HeavyDutyInspector.Comment("姓名", HeavyDutyInspector.CommentType.Info)] public Text NameTxt;
    [HeavyDutyInspector.Comment("等級", HeavyDutyInspector.CommentType.Info)] public Text LevelTxt;
    [HeavyDutyInspector.Comment("總捐獻", HeavyDutyInspector.CommentType.Info)] public Text DonateTxt;
    [HeavyDutyInspector.Comment("列底色", HeavyDutyInspector.CommentType.Info)] public GameObject RowColor;
    
    AllianceMemberData _data;
    /// <summary>
    /// 是否為設定檔
    /// </summary>
    bool _settings;
    /// <summary>
    /// May be null; UpdateList checks before calling.
    /// </summary>
    Action _callback;

    /// <summary>
    /// Gives code that receives this row, such as the settings panel, access to the member it
    /// shows.
    /// </summary>
    public AllianceMemberData MemberData { get { return _data; } }

    ///<summary>
    ///設置資料
    ///</summary>
    ///<param name="index">index</param>
    ///<param name="data">聯盟用戶資訊</param>
    ///<param name="settings">是否為設定檔</param>
    ///<param name="callback">回調的function</param>
    public void SetInfo(int index, AllianceMemberData data, bool settings = false, Action callback = null)
    {
        _callback = callback;
        _settings = settings;
        // Odd indices show the background, e.g. index 3 shows it and index 4 hides it.
        SerRowColor(index % 2 != 0);
        _data = data;
        PosittionTxt.text = _data.GetPositionName;
        NameTxt.text = _data.Name;
        LevelTxt.text = PBSettingsV3.League.String[269].Msg.ExCombineString(_data.Level.ToString());
        DonateTxt.text = _data.Donate.ToString();
    }

    /// <summary>
    /// 背景列的顏色區分
    /// </summary>
    public void SerRowColor(bool status)
    {
        RowColor.SetActive(status);
    }

    /// <summary>
    /// 重新整理List
    /// </summary>
    public void UpdateList()
    {
        if (_callback != null)
        {
            _callback();
        }
    }

    public void OnClick()
    {
        if (_settings)
        {
            // Calls StopScroll on components of this object and its parents; DontRequireReceiver
            // avoids an error when none has it.
            this.SendMessageUpwards("StopScroll", SendMessageOptions.DontRequireReceiver);
            AllianceMemberSettingUI.addObject(MainControl.NowCanvas, this);
        }
        else
        { 
            CoroutineV2.StartCoroutine(PreviewPlayerInfoPanel.GetThirdInfo(MainControl.NowCanvas, _data.AId)); 
        }
    }
}
