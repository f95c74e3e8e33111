/*
 * Fills one timeline list row. SetData stores the event and its filtered index, then UpdateUI sets
 * the type, season and name labels. The name comes from a settings table chosen by event type and
 * keyed by Data[0]. It also shows the gold badge when the event has gold and moves the name label
 * to match. A click sends OnClickTimelineItem up the hierarchy with the stored index.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using HeavyDutyInspector;
using Common.Settings;

namespace Assets.Timeline
{
	public class TimelineEventItem : MonoBehaviour
	{
		[Comment("事件類別", CommentType.Info)]
		public Text TxType;
		[Comment("事件發生季節", CommentType.Info)]
		public Text TxSeason;
		[Comment("事件名稱", CommentType.Info)]
		public Text TxName;
		[Comment("領獎物件", CommentType.Info)]
		public GameObject ObjReward;

		public TimelineEventType Type;
		public TimelineSeason Season;
		public Json Data;
		protected TimelineEventItemInfo _info;
		protected int _storyShow;
		int _index = -1;
		public int Index => _index;

		/// <summary>
		/// Y offsets for the name label: -10 without a gold badge, 12 with one.
		/// </summary>
		int[] _textPositionY = new int[] { -10, 12 };
		public void SetData(int index, TimelineEventItemInfo info)
		{
			_info = info;
			_index = index;
			UpdateUI();
		}

		protected virtual void UpdateUI()
		{
			_storyShow = 0;
			// A NONE type or season leaves its label empty. Otherwise the text comes from entry
			// 1806 plus the type or 1801 plus the season.
			TxType.text = (_info.Type != TimelineEventType.NONE) ? PBSettingsV3.String[1806 + (int)_info.Type].Msg : string.Empty;
			TxSeason.text = (_info.Season != TimelineSeason.NONE) ? PBSettingsV3.String[1801 + (int)_info.Season].Msg : string.Empty;
			switch (_info.Type)
			{
				case TimelineEventType.DISCOVER:
				case TimelineEventType.FINISH:
					TxName.text = global::Common.Settings.PBSettingsV3.Map[(int)_info.Data[0]].Name;
					if (_info.Data[1] != null)
						_storyShow = (int)_info.Data[1];
					break;
				case TimelineEventType.NOTICE:
				case TimelineEventType.BREAK:
					TxName.text = global::Common.Settings.PBSettingsV3.Map.StringJigsaw[(int)_info.Data[0]].Msg;
					if (_info.Data[1] != null)
						_storyShow = (int)_info.Data[1];
					break;
				case TimelineEventType.MEET:
					TxName.text = global::Common.Settings.PBSettingsV3.Card[(int)_info.Data[0]].Name;
					if (_info.Data[1] != null)
						_storyShow = (int)_info.Data[1];
					break;
				case TimelineEventType.CROSS:
					TxName.text = string.Format(global::Common.Settings.PBSettingsV3.String[1821].Msg, _info.Data[0]);
					break;
				case TimelineEventType.AWAKE:
					// The Roman level is Data[1] / 2 + 1; for example, Data[1] = 4 gives 3, shown
					// as "III". This replaces the type label set above.
					TxType.text = string.Format(global::Common.Settings.PBSettingsV3.String[1832].Msg, FormatRoman((int)_info.Data[1] / 2 + 1));
					TxName.text = global::Common.Settings.PBSettingsV3.Card[(int)_info.Data[0]].Name;
					break;
				case TimelineEventType.CENTURY:
					TxName.text = global::Common.Settings.PBSettingsV3.Timeline[(int)_info.Data[0]].Name;
					break;
				case TimelineEventType.NONE:
				default:
					TxName.text = string.Empty;
					break;
			}
			if (ObjReward != null)
			{
				if (_info.HasReward)
				{
					ObjReward.SetActive(_info.HasReward);
					ObjReward.GetComponentInChildren<Text>().text = string.Format(global::Common.Settings.PBSettingsV3.String[1834].Msg, _info.Gold.ToString());
				}
				else
				{
					ObjReward.SetActive(false);
				}
			}
			SetNamePosition();
		}
		protected virtual void SetNamePosition()
		{
			TxName.transform.localPosition = new Vector2(8, _info.HasReward ? _textPositionY[1] : _textPositionY[0]);
		}
		public void OnClickEvent()
		{
			// DontRequireReceiver avoids an error when no ancestor has the method.
			SendMessageUpwards("OnClickTimelineItem", Index, SendMessageOptions.DontRequireReceiver);
		}
		readonly string[] RomanNumber = new string[]
		{
			"I", "II", "III", "IV", "V", "VI", "VII", "VIII", "IX"
		};
		/// <summary>
		/// Uses only the ones digit: 3 gives "III", 12 gives "II", and 10 or 0 gives an empty
		/// string.
		/// </summary>
		public string FormatRoman(int number)
		{
			string ret = string.Empty;
			var n10Index = number % 10;
			if (n10Index != 0)
				ret = RomanNumber[n10Index - 1];
			return ret;
		}
	}
}
