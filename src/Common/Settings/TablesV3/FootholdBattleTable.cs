/*
 * Groups the foothold-battle sub-tables behind one ITable object. Each public property fetches its
 * table from TableManager under a "#foothold_battle#..." key on first read and caches it in the
 * matching private field. The container holds no rows of its own: its ITable indexer answers with
 * the shared NullableRow, and AddRow and ContainsRow throw. Row classes map JSON columns by
 * position through JsonName. ListSubTable rows call back through PBSettingsV3.FootholdBattle into
 * StringListSub and StringEvent to turn ids into text, and into PBResource to expand a gift
 * package, so those tables must be loadable whenever those members are read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Engine;

namespace Common.Settings.TablesV3
{
	public class FootholdBattleTable : Engine.TableV3.ITable
	{
		/// <summary>
		/// Each cache field starts null and is filled by its property on first access; nothing here
		/// ever clears it.
		/// </summary>
		private FootholdBattleTable.HeroTable _hero;
		private FootholdBattleTable.TreasureTable _treasure;
		private FootholdBattleTable.OceanTable _ocean;
		private FootholdBattleTable.RemainsTable _remains;
		private FootholdBattleTable.ListTable _list;
		private FootholdBattleTable.ListSubTable _listSub;
		private FootholdBattleTable.StringListSubTable _stringListSub;
		private FootholdBattleTable.StringEventTable _stringEvent;
		private FootholdBattleTable.BattleBgTable _battleBg;
		public FootholdBattleTable.HeroTable Hero
		{
			get
			{
				// The ?? skips the lookup only once a non-null table is cached; if GetTable yields
				// null, null is stored and the lookup repeats on the next read. The cast throws
				// InvalidCastException if the table under this key is of another type.
				FootholdBattleTable.HeroTable result = this._hero ?? ((FootholdBattleTable.HeroTable)Engine.TableV3.TableManager.GetTable("#foothold_battle#hero"));
				this._hero = result;
				return result;
			}
		}
		public FootholdBattleTable.TreasureTable Treasure
		{
			get
			{
				FootholdBattleTable.TreasureTable result = this._treasure ?? ((FootholdBattleTable.TreasureTable)Engine.TableV3.TableManager.GetTable("#foothold_battle#treasure"));
				this._treasure = result;
				return result;
			}
		}
		public FootholdBattleTable.OceanTable Ocean
		{
			get
			{
				FootholdBattleTable.OceanTable result = this._ocean ?? ((FootholdBattleTable.OceanTable)Engine.TableV3.TableManager.GetTable("#foothold_battle#ocean"));
				this._ocean = result;
				return result;
			}
		}
		public FootholdBattleTable.RemainsTable Remains
		{
			get
			{
				FootholdBattleTable.RemainsTable result = this._remains ?? ((FootholdBattleTable.RemainsTable)Engine.TableV3.TableManager.GetTable("#foothold_battle#remains"));
				this._remains = result;
				return result;
			}
		}
		public FootholdBattleTable.ListTable List
		{
			get
			{
				FootholdBattleTable.ListTable result = this._list ?? ((FootholdBattleTable.ListTable)Engine.TableV3.TableManager.GetTable("#foothold_battle#list"));
				this._list = result;
				return result;
			}
		}
		public FootholdBattleTable.ListSubTable ListSub
		{
			get
			{
				FootholdBattleTable.ListSubTable result = this._listSub ?? ((FootholdBattleTable.ListSubTable)Engine.TableV3.TableManager.GetTable("#foothold_battle#list_sub"));
				this._listSub = result;
				return result;
			}
		}
		public FootholdBattleTable.StringListSubTable StringListSub
		{
			get
			{
				FootholdBattleTable.StringListSubTable result = this._stringListSub ?? ((FootholdBattleTable.StringListSubTable)Engine.TableV3.TableManager.GetTable("#foothold_battle#string_list_sub"));
				this._stringListSub = result;
				return result;
			}
		}
		public FootholdBattleTable.StringEventTable StringEvent
		{
			get
			{
				FootholdBattleTable.StringEventTable result = this._stringEvent ?? ((FootholdBattleTable.StringEventTable)Engine.TableV3.TableManager.GetTable("#foothold_battle#string_event"));
				this._stringEvent = result;
				return result;
			}
		}
		public FootholdBattleTable.BattleBgTable BattleBg
		{
			get
			{
				FootholdBattleTable.BattleBgTable result = this._battleBg ?? ((FootholdBattleTable.BattleBgTable)Engine.TableV3.TableManager.GetTable("#foothold_battle#battle_bg"));
				this._battleBg = result;
				return result;
			}
		}
		/// <summary>
		/// Every id maps to the same null row, so code that treats this container as a plain table
		/// sees no data; real rows are reached through the typed properties above.
		/// </summary>
		Engine.TableV3.ITableRow Engine.TableV3.ITable.this[int id]
		{
			get
			{
				return Engine.TableV3.NullableRow.Instance;
			}
		}
		/// <summary>
		/// The container cannot take rows; rows belong only to the nested tables.
		/// </summary>
		void Engine.TableV3.ITable.AddRow(object row)
		{
			throw new NotSupportedException();
		}
		bool Engine.TableV3.ITable.ContainsRow(int id)
		{
			throw new NotSupportedException();
		}
		/// <summary>
		/// Rows link an Id to a HeroId and a BattleId, read from JSON columns 1 and 2.
		/// </summary>
		public class HeroTable : Engine.TableV3.TableBase<FootholdBattleTable.HeroTable.Row>
		{
			public class Row : Engine.TableV3.TableRowBase
			{
				[JsonName(0)]
				public override int Id
				{
					get;
					set;
				}
				[JsonName(1)]
				public int HeroId
				{
					get;
					set;
				}
				[JsonName(2)]
				public int BattleId
				{
					get;
					set;
				}
			}
		}
		public class TreasureTable : Engine.TableV3.TableBase<FootholdBattleTable.TreasureTable.Row>
		{
			public class Row : Engine.TableV3.TableRowBase
			{
				[JsonName(0)]
				public override int Id
				{
					get;
					set;
				}
				[JsonName(1)]
				public int TreasureId
				{
					get;
					set;
				}
				/// <summary>
				/// Casts the raw TreasureId without a range check, so a value with no enum member
				/// comes through as an unnamed FootholdTreasureType.
				/// </summary>
				public FootholdTreasureType TreasureType
				{
					get
					{
						return (FootholdTreasureType)this.TreasureId;
					}
				}
			}
		}
		public class OceanTable : Engine.TableV3.TableBase<FootholdBattleTable.OceanTable.Row>
		{
			public class Row : Engine.TableV3.TableRowBase
			{
				[JsonName(0)]
				public override int Id
				{
					get;
					set;
				}
				[JsonName(1)]
				public int FootholdType
				{
					get;
					set;
				}
				/// <summary>
				/// Same unchecked cast as TreasureType, from FootholdType to FootholdActivityType.
				/// </summary>
				public FootholdActivityType FhType
				{
					get
					{
						return (FootholdActivityType)this.FootholdType;
					}
				}
			}
		}
		public class RemainsTable : Engine.TableV3.TableBase<FootholdBattleTable.RemainsTable.Row>
		{
			public class Row : Engine.TableV3.TableRowBase
			{
				[JsonName(0)]
				public override int Id
				{
					get;
					set;
				}
			}
		}
		public class ListTable : Engine.TableV3.TableBase<FootholdBattleTable.ListTable.Row>
		{
			public class Row : Engine.TableV3.TableRowBase
			{
				[JsonName(0)]
				public override int Id
				{
					get;
					set;
				}
				[JsonName(1)]
				public Json BattleSet
				{
					get;
					set;
				}
				/// <summary>
				/// Counts the elements of BattleSet, so BattleSet must be non-null when this is
				/// read.
				/// </summary>
				public int Sub
				{
					get
					{
						return this.BattleSet.Count;
					}
				}
			}
		}
		/// <summary>
		/// Each row carries one sub-entry's settings; text, rewards and event names are resolved
		/// lazily by the members below rather than stored.
		/// </summary>
		public class ListSubTable : Engine.TableV3.TableBase<FootholdBattleTable.ListSubTable.Row>
		{
			public class Row : Engine.TableV3.TableRowBase
			{
				[JsonName(0)]
				public override int Id
				{
					get;
					set;
				}
				[JsonName(1)]
				public int NameId
				{
					get;
					set;
				}
				/// <summary>
				/// Marked JsonIgnore so loading never fills it; each read looks up StringListSub by
				/// NameId and gives null when that lookup yields null.
				/// </summary>
				[JsonIgnore]
				public string Name
				{
					get
					{
						return (PBSettingsV3.FootholdBattle.StringListSub[this.NameId] == null) ? null : PBSettingsV3.FootholdBattle.StringListSub[this.NameId].Msg;
					}
				}
				[JsonName(2)]
				public int LevelLimit
				{
					get;
					set;
				}
				[JsonName(3)]
				public int ResourceType
				{
					get;
					set;
				}
				[JsonName(4)]
				public int SubResource
				{
					get;
					set;
				}
				[JsonName(5)]
				public int CostResource
				{
					get;
					set;
				}
				[JsonName(6)]
				public Json Advise
				{
					get;
					set;
				}
				[JsonName(7)]
				public int Difficult
				{
					get;
					set;
				}
				[JsonName(8)]
				public int BattleId
				{
					get;
					set;
				}
				[JsonName(9)]
				public Json StarCondition
				{
					get;
					set;
				}
				[JsonName(10)]
				public int GiftId
				{
					get;
					set;
				}
				[JsonName(11)]
				public int Exp
				{
					get;
					set;
				}
				[JsonName(12)]
				public int Money
				{
					get;
					set;
				}
				[JsonName(13)]
				public int BattleBgId
				{
					get;
					set;
				}
				[JsonName(14)]
				public int StepMusic
				{
					get;
					set;
				}
				[JsonName(15)]
				public int BossMusic
				{
					get;
					set;
				}
				[JsonName(16)]
				public Json Event
				{
					get;
					set;
				}
				public ResourceItemType ResType
				{
					get
					{
						return (ResourceItemType)this.ResourceType;
					}
				}
				/// <summary>
				/// order is zero-based: with three star conditions, Star(2) returns the third as an
				/// int and Star(3) throws NotSupportedException whose message names 4 (order + 1).
				/// A null StarCondition makes the Count check fail.
				/// </summary>
				public int Star(int order)
				{
					Json starLists = this.GetStarLists();
					if (order < starLists.Count)
					{
						return (int)starLists[order];
					}
					throw new NotSupportedException("找不到星星 : " + (order + 1) + "的條件");
				}
				/// <summary>
				/// Returns StarCondition unchanged, null included.
				/// </summary>
				public Json GetStarLists()
				{
					return (this.StarCondition == null) ? null : this.StarCondition;
				}
				/// <summary>
				/// Re-expands the gift package through PBResource on every read; a GiftId of 0
				/// means no reward and gives null.
				/// </summary>
				private IResourceItem[] GetRewardList
				{
					get
					{
						if (this.GiftId != 0)
						{
							return Common.Resource.PBResource.GetResoureItemsFromPackage(this.GiftId);
						}
						return null;
					}
				}
				/// <summary>
				/// Only the upper bound is checked. With a two-item package, GetReward(1) returns
				/// the second item and GetReward(2) returns null. The package is expanded twice per
				/// call, once for RewardNums and once for the indexing.
				/// </summary>
				public IResourceItem GetReward(int index)
				{
					if (index < this.RewardNums)
					{
						return this.GetRewardList[index];
					}
					return null;
				}
				/// <summary>
				/// Gives 0 both when GiftId is 0 and when the package expands to null, so callers
				/// can loop on it without a null check.
				/// </summary>
				public int RewardNums
				{
					get
					{
						IResourceItem[] rewardList = this.GetRewardList;
						return (rewardList == null) ? 0 : rewardList.Length;
					}
				}
				/// <summary>
				/// Walks the Event entries in their iteration order, using each value as a
				/// StringEvent id and collecting that row's Name; the keys are ignored. A null
				/// Event gives null rather than an empty list.
				/// </summary>
				public List<string> GetMapEventName()
				{
					if (this.Event != null)
					{
						List<string> list = new List<string>();
						foreach (KeyValuePair<string, Json> current in this.Event)
						{
							list.Add(PBSettingsV3.FootholdBattle.StringEvent[(int)current.Value].Name);
						}
						return list;
					}
					return null;
				}
			}
		}
		public class StringListSubTable : Engine.TableV3.TableBase<FootholdBattleTable.StringListSubTable.Row>
		{
			public class Row : Engine.TableV3.TableRowBase
			{
				[JsonName(0)]
				public override int Id
				{
					get;
					set;
				}
				[JsonName(1)]
				public string Msg
				{
					get;
					set;
				}
			}
		}
		public class StringEventTable : Engine.TableV3.TableBase<FootholdBattleTable.StringEventTable.Row>
		{
			public class Row : Engine.TableV3.TableRowBase
			{
				[JsonName(0)]
				public override int Id
				{
					get;
					set;
				}
				[JsonName(1)]
				public string Name
				{
					get;
					set;
				}
				[JsonName(2)]
				public string Describe
				{
					get;
					set;
				}
				/// <summary>
				/// string.Format renders a null part as empty text, so Name "A" with Describe "B"
				/// gives "A\nB", and a null Describe gives "A\n".
				/// </summary>
				public string Msg
				{
					get
					{
						return string.Format("{0}\n{1}", this.Name, this.Describe);
					}
				}
			}
		}
		/// <summary>
		/// Maps a background id to its Ver column.
		/// </summary>
		public class BattleBgTable : Engine.TableV3.TableBase<FootholdBattleTable.BattleBgTable.Row>
		{
			public class Row : Engine.TableV3.TableRowBase
			{
				[JsonName(0)]
				public override int Id
				{
					get;
					set;
				}
				[JsonName(1)]
				public int Ver
				{
					get;
					set;
				}
			}
		}
	}
}
