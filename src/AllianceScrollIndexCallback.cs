/*
 * Fills one reused chat-list cell. Given an index, it stores the index, sets the cell's width and
 * name, and rebuilds the cell's contents from the message at that index in the shared alliance
 * chat data. The message's UI type picks which builder fills the Pos container.
 */
using UnityEngine;
using HeavyDutyInspector;
using Assets.Alliance.Scripts;
using Assets.Alliance.Scripts.Enums;

public class AllianceScrollIndexCallback : MonoBehaviour
{
	[Comment("容器", CommentType.Info)]
	public GameObject Pos;
	
	public UnityEngine.UI.LayoutElement element;

	private int _index;

	private static float[] randomWidths = new float[] { 100, 150, 50 };

	private void ScrollCellIndex(int idx)
	{
		_index = idx;

		var stringInCell = "Item " + idx.ToString();

		// Width cycles through the three table entries by index. For example, idx 4 gives 4 % 3 =
		// 1, so 150, and Abs keeps a negative index such as -2 in range, giving 50.
		element.preferredWidth = randomWidths[Mathf.Abs(idx) % 3];

		gameObject.name = stringInCell;

		SetUI();
	}
    
	private void SetUI()
	{
		// Old children are cleared first so a reused cell drops the previous message's content. A
		// UI type not listed below leaves the container empty.
		Pos.ExRemoveAllChildren();

		switch (MgData.UIType)
		{
		case ChatMessageUIType.NEW_HINT:

			AllianceChatNewHint.addObject(Pos, element);
			break;

		case ChatMessageUIType.CHAT_MESSAGE:

			AllianceChatMg.addObject(Pos, element, MgData);
			break;

		case ChatMessageUIType.MY_MESSAGE:

			AllianceChatMgSelf.addObject(Pos, element, MgData);
			break;

		case ChatMessageUIType.ALLIANCE_MESSAGE:

			AllianceChatNewMessage.addObject(Pos, element, MgData.Data);
			break;

		case ChatMessageUIType.BATTLE_MESSAGE:

			AllianceChatBattleReport.addObject(Pos, element, MgData);
			break;
		}
	}

    /// <summary>
    /// Read fresh on each access from the shared list at _index, so _index must be a valid position
    /// in MessageLists.
    /// </summary>
    private AllianceMessageData MgData
    {
        get
        {
            return AllianceConfig.ThisUIData.ChatData.MessageLists[_index];
        }
    }
}
