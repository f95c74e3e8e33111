/*
 * Builds one chat row for another member's message. addObject loads the prefab, adds it under a
 * parent and calls init, which sizes the supplied LayoutElement and fills the texts from the
 * message's Data array. The stored message is used later: a click opens that sender's info panel
 * through its Aid.
 */
using Assets.Alliance.Scripts;
using Assets.Alliance.Scripts.Enums;
using UnityEngine;
using UnityEngine.UI;
using Common.Settings;

public class AllianceChatMg : MonoBehaviour
{
    [HeavyDutyInspector.Comment("名字", HeavyDutyInspector.CommentType.Info)]
    public Text NameTxt;

    [HeavyDutyInspector.Comment("聯盟階級", HeavyDutyInspector.CommentType.Info)]
    public Text PositionTxt;

    [HeavyDutyInspector.Comment("訊息內容", HeavyDutyInspector.CommentType.Info)]
    public Text ContentTxt;

    [HeavyDutyInspector.Comment("時間資訊", HeavyDutyInspector.CommentType.Info)]
    public Text TimeTxt;

    private AllianceMessageData _data;

    /// <summary>
    /// Returns null when the prefab can't be loaded from Resources. Otherwise it returns the new
    /// child, already initialized, so callers must check for null before using it.
    /// </summary>
    public static GameObject addObject(GameObject parent, LayoutElement element, AllianceMessageData data)
    {
        var uiRec = Resources.Load("Alliance/Prefab/Chat/AllianceChatMg", typeof(GameObject)) as GameObject;
        if (uiRec == null)
        {
            return null;
        }
        var temp = parent.ExAddChild(uiRec);
        temp.transform.GetComponent<AllianceChatMg>().init(element, data);
        return temp;
    }

    private void init(LayoutElement element, AllianceMessageData data)
    {
        _data = data;
        // The row size comes from ElementVector, the same value AllianceMessageData.GetUIHeight
        // reports for CHAT_MESSAGE, so layout and height queries agree.
        element.preferredWidth = ElementVector.x;
        element.preferredHeight = ElementVector.y;
        // Data is expected to hold the sender name at index 0 and the message text at index 1,
        // both cast to string.
        var userName = (string)data.Data[0];
        var memberData = AllianceChatUI.GetMemberInfoByName(userName);
        NameTxt.text = userName;
        // When the name isn't found among the members, a fixed string-table entry replaces the
        // position name.
        PositionTxt.text = memberData == null ? PBSettingsV3.League.String[326].Msg : memberData.GetPositionName;
        ContentTxt.text = (string)data.Data[1];
        TimeTxt.text = AllianceChatUI.GetChatTimeStamp((int)data.TimeStamp);
    }

    public static Vector2 ElementVector
    {
        get
        {
            return new Vector2(732, 210);
        }
    }

    public void OnClickLookInfo() {
        // Only USER messages set an Aid, so for other messages the click does nothing.
        if(_data.Aid == null) {
            return;
        }
        CoroutineV2.StartCoroutine(PreviewPlayerInfoPanel.GetThirdInfo(MainControl.NowCanvas, _data.Aid, null));
    }
}
