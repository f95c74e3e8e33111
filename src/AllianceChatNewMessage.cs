/*
 * Builds a system-event row in the alliance chat list. init reads an event type from index 0 of
 * the Json and its arguments from index 1. It then writes one formatted line into ContentTxt by
 * combining a string-table entry with those arguments. The row has a fixed 630 by 100 size, which
 * the LayoutElement receives and GetUIHeight reports for ALLIANCE_MESSAGE.
 */
using Assets.Alliance.Scripts;
using Assets.Alliance.Scripts.Enums;
using UnityEngine;
using UnityEngine.UI;
using Common.Settings;

public class AllianceChatNewMessage : MonoBehaviour
{
    [HeavyDutyInspector.Comment("名字", HeavyDutyInspector.CommentType.Info)]
    public Text ContentTxt;

    /// <summary>
    /// Returns null when the prefab can't be loaded; otherwise it returns the initialized child.
    /// </summary>
    public static GameObject addObject(GameObject parent, LayoutElement element, Json data)
    {
        var uiRec = Resources.Load("Alliance/Prefab/Chat/AllianceChatNewMessage", typeof(GameObject)) as GameObject;
        if (uiRec == null)
        {
            return null;
        }
        var temp = parent.ExAddChild(uiRec);
        temp.transform.GetComponent<AllianceChatNewMessage>().init(element, data);
        return temp;
    }

    private void init(LayoutElement element, Json data)
    {
        element.preferredWidth = ElementVector.x;
        element.preferredHeight = ElementVector.y;
        // The type is chosen from the first Json entry. For example, data [ADD, [name]] gives
        // entry 322 combined with that name.
        var type = (AllianceChatEventType)((int)data[0]);
        var innerData = data[1];
        {
            switch (type)
            {
                case AllianceChatEventType.ADD:
                    ContentTxt.text = PBSettingsV3.League.String[322].Msg.ExCombineString(innerData[0]);
                    break;

                case AllianceChatEventType.QUIT:
                    ContentTxt.text = PBSettingsV3.League.String[323].Msg.ExCombineString(innerData[0]);
                    break;

                case AllianceChatEventType.LAYOFF:
                    // LAYOFF passes two arguments from the inner array to the format string.
                    ContentTxt.text = PBSettingsV3.League.String[325].Msg.ExCombineString(innerData[0], innerData[1]);
                    break;

                case AllianceChatEventType.POSITION:
                    // POSITION takes two text arguments plus a third value. That value is itself
                    // an index, looked up in the same string table before it is combined.
                    ContentTxt.text = PBSettingsV3.League.String[321].Msg.ExCombineString(innerData[0], innerData[1], PBSettingsV3.League.String[(int)innerData[2]].Msg);
                    break;

                // REMAIN, and any type with no case here, leaves ContentTxt as the prefab set it.
                case AllianceChatEventType.REMAIN:
                    break;

                case AllianceChatEventType.BOARDCAST:
                    ContentTxt.text = PBSettingsV3.League.String[324].Msg.ExCombineString(innerData[0]);
                    break;
            }
        }
    }

    public static Vector2 ElementVector
    {
        get
        {
            return new Vector2(630, 100);
        }
    }
}
