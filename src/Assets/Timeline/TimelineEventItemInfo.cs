/*
 * Holds one timeline event: type and season enums cast from ints, the raw Json Data, the year, and
 * claimable gold. HasReward follows Gold, and ResetGold zeroes it after a claim. Only MEET events
 * read Data[1] into ShowStory.
 */
using Common.Settings;
using System;

using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

using HeavyDutyInspector;

namespace Assets.Timeline
{
	public class TimelineEventItemInfo
	{
		public TimelineEventType Type;
		public TimelineSeason Season;
		public Json Data;
		public int Year { get; private set; }
		public int ShowStory { get; private set; }
		public int Gold { get; private set; }
		public bool HasReward => Gold > 0;
		public TimelineEventItemInfo(int type, int season, Json data, int gold, int year)
		{
			Type = (TimelineEventType)type;
			Season = (TimelineSeason)season;
			Data = data;
			Gold = gold;
			Year = year;

			switch (Type)
			{
				case TimelineEventType.MEET:
					ShowStory = (int)data[1];
					break;
			}
		}
		public void ResetGold()
		{
			Gold = 0;
		}
	}
}
