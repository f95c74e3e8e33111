/*
 * Fills one row of an alliance list from an AllianceRowInfoData: name, badge, member count, a
 * label and value pair chosen by the row's UI type, and an optional rank display. SetInfo stores
 * the type and data first, because SetMemberNum and SetLimitAbility read _type and _data instead
 * of taking arguments. Clicking the row fetches that alliance's details through a coroutine and
 * opens AllianceInfoUI with the same UI type.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Alliance.Scripts;
using Assets.Alliance.Scripts.Enums;
using Common.Settings;

public class AllianceListRow : MonoBehaviour
{
    [HeavyDutyInspector.Comment("聯盟名稱", HeavyDutyInspector.CommentType.Info)] public Text NameTxt;
    [HeavyDutyInspector.Comment("聯盟人數", HeavyDutyInspector.CommentType.Info)] public Text MemberNumTxt;
    [HeavyDutyInspector.Comment("功能文字", HeavyDutyInspector.CommentType.Info)] public Text FunTxt;
    [HeavyDutyInspector.Comment("功能數值", HeavyDutyInspector.CommentType.Info)] public Text FunNmuTxt;
    [HeavyDutyInspector.Comment("徽章圖", HeavyDutyInspector.CommentType.Info)] public RawImage BadgeImg;
    [HeavyDutyInspector.Comment("排名", HeavyDutyInspector.CommentType.Info)] public Text RankTxt;
    [HeavyDutyInspector.Comment("前三名特殊ICON", HeavyDutyInspector.CommentType.Info)] public Image Top3Medals;
    [HeavyDutyInspector.Comment("前三名特殊ICON Img", HeavyDutyInspector.CommentType.Info)] public Sprite[] ResMedals;
    [HeavyDutyInspector.Comment("排名物件", HeavyDutyInspector.CommentType.Info)] public GameObject RankObj;

    /// <summary>
    /// Chooses the text formats in both setters and is passed on to AllianceInfoUI when the row is
    /// clicked.
    /// </summary>
    AllianceRowInfoUIType _type;
    AllianceRowInfoData _data;

    /// <summary>
    /// 設置資訊
    /// </summary>
    /// <param name="data">聯盟資訊</param>
    /// <param name="index">index</param>
    /// <param name="type">介面形式</param>
    public void SetInfo(AllianceRowInfoData data, AllianceRowInfoUIType type, int index = 0)
    {
        // Both fields must be set before the two setters below, which read them.
        _type = type;
        _data = data;
        SetMemberNum();
        SetLimitAbility();
        NameTxt.text = data.Name;
        BadgeImg.ExSetTexture(AllianceConfig.BadgePath(_data.Badge));
        // The default index 0 means no rank, so the medal, rank object and rank text keep whatever
        // state they already had, which matters when a row object is reused.
        if (index != 0)
        {
            // Indices 1 to 3 show a medal and hide the rank object, e.g. index 2 shows
            // ResMedals[1]; index 5 hides the medal and shows RankObj with the text "5", so
            // ResMedals needs three sprites.
            var medalStatus = index <= 3;
            Top3Medals.gameObject.SetActive(medalStatus);
            RankObj.SetActive(!medalStatus);
            if (medalStatus)
            {
                Top3Medals.ExSetSprite(ResMedals[index - 1]);
            }
            // The rank text is written for every non-zero index, medal rows included.
            RankTxt.text = index.ToString();
        }
    }

    void SetMemberNum()
    {
        switch (_type)
        {
            case AllianceRowInfoUIType.RECOMMAND:
                // Only RECOMMAND rows wrap the count string in a second template when the alliance
                // is full.
                var tmp = PBSettingsV3.League.String[252].Msg.ExCombineString(_data.MemberNum, AllianceConfig.LimitNumStr.ToString());
                var check = _data.IsFullMember;
                MemberNumTxt.text = !check ? tmp : PBSettingsV3.League.String[254].Msg.ExCombineString(tmp);
                break;
            // These four types share the plain count; a type matching no case leaves MemberNumTxt
            // unchanged.
            case AllianceRowInfoUIType.INVITE:
            case AllianceRowInfoUIType.RANK:
            case AllianceRowInfoUIType.SEARCH:
            case AllianceRowInfoUIType.POINT:
                MemberNumTxt.text = PBSettingsV3.League.String[252].Msg.ExCombineString(_data.MemberNum, AllianceConfig.LimitNumStr.ToString());
                break;
        }
    }

    /// <summary> 設置限制文字 </summary>
    void SetLimitAbility()
    {
        switch (_type)
        {
            case AllianceRowInfoUIType.RECOMMAND:
            case AllianceRowInfoUIType.INVITE:
                FunTxt.text = PBSettingsV3.League.String[253].Msg;
                var check = _data.IsMeetAbility;
                // Three outcomes: ability not met gives a template filled with FnNum; met with a
                // non-zero FnNum gives the bare number; met with FnNum 0 gives string 256, the
                // same text the lobby shows for a zero requirement.
                FunNmuTxt.text = !check ? PBSettingsV3.League.String[255].Msg.ExCombineString(_data.FnNum) : _data.FnNum != 0 ? _data.FnNum.ToString() : PBSettingsV3.League.String[256].Msg;
                break;
            // The remaining types differ only in the label; the value is FnNum as a plain number.
            case AllianceRowInfoUIType.RANK:
                FunTxt.text = PBSettingsV3.League.String[299].Msg;
                FunNmuTxt.text = _data.FnNum.ToString();
                break;
            case AllianceRowInfoUIType.POINT:
                FunTxt.text = PBSettingsV3.League.String[300].Msg;
                FunNmuTxt.text = _data.FnNum.ToString();
                break;
            case AllianceRowInfoUIType.SEARCH:
                FunTxt.text = PBSettingsV3.League.String[257].Msg;
                FunNmuTxt.text = _data.FnNum.ToString();
                break;
        }
    }

    void OnDisable()
    {
        // Stops the coroutines CoroutineV2 associates with this component once the row is
        // disabled.
        CoroutineV2.StopCoroutinesBy(this);
    }

    public void OnClickInfo()
    {
        // Uses _data.Id, so SetInfo must have run first; the response is handed to AfterGetData.
        CoroutineV2.Single(AllianceController.GetAllianceList(_data.Id, AfterGetData)).Start();
    }

    void AfterGetData(Json data)
    {
        var Info = new AllianceInfoData(data);
        AllianceInfoUI.addObject(MainControl.NowCanvas, _type, Info);
    }
}
