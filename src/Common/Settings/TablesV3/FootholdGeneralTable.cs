/*
 * Groups the general foothold tables behind one ITable that, like the other containers, lazily
 * caches BuffTable and StringBuffTable from TableManager under "#foothold_general#..." keys and
 * holds no rows itself. A BuffTable row describes a leveled buff: GetNumber turns a level into a
 * raw amount, GetUnit turns that amount into a value through the row's unit, and the
 * CheckCondition overloads gate it on filters kept in the Param columns. Each filter is a JSON
 * list in which 0 matches anything, any other entry must equal the enum value, and a missing list
 * fails. The office overloads read Param1 and Param2, and the player overloads read Param1 to
 * Param4, so what Param1 and Param2 mean depends on which overload the caller uses.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Engine;

namespace Common.Settings.TablesV3
{
	public class FootholdGeneralTable : Engine.TableV3.ITable
	{
		private FootholdGeneralTable.BuffTable _buff;
		private FootholdGeneralTable.StringBuffTable _stringBuff;
		public FootholdGeneralTable.BuffTable Buff
		{
			get
			{
				FootholdGeneralTable.BuffTable result = this._buff ?? ((FootholdGeneralTable.BuffTable)Engine.TableV3.TableManager.GetTable("#foothold_general#buff"));
				this._buff = result;
				return result;
			}
		}
		public FootholdGeneralTable.StringBuffTable StringBuff
		{
			get
			{
				FootholdGeneralTable.StringBuffTable result = this._stringBuff ?? ((FootholdGeneralTable.StringBuffTable)Engine.TableV3.TableManager.GetTable("#foothold_general#string_buff"));
				this._stringBuff = result;
				return result;
			}
		}
		Engine.TableV3.ITableRow Engine.TableV3.ITable.this[int id]
		{
			get
			{
				return Engine.TableV3.NullableRow.Instance;
			}
		}
		void Engine.TableV3.ITable.AddRow(object row)
		{
			throw new NotSupportedException();
		}
		bool Engine.TableV3.ITable.ContainsRow(int id)
		{
			throw new NotSupportedException();
		}
		public class BuffTable : Engine.TableV3.TableBase<FootholdGeneralTable.BuffTable.Row>
		{
			/// <summary>
			/// Collects Param1 up to ParamsNum in order, so a gap ends the list: with Param1 and
			/// Param2 set, Param3 null and Param4 set, it returns two entries. this[id] is looked
			/// up again on each iteration.
			/// </summary>
			public List<Json> GetParamsLists(int id)
			{
				int paramsNum = this[id].ParamsNum;
				List<Json> list = new List<Json>();
				for (int i = 0; i < paramsNum; i++)
				{
					int paramId = i + 1;
					list.Add(this[id].Param(paramId));
				}
				return list;
			}
			public class Row : Engine.TableV3.TableRowBase
			{
				[JsonName(0)]
				public override int Id
				{
					get;
					set;
				}
				[JsonName(1)]
				public int ShowId
				{
					get;
					set;
				}
				[JsonIgnore]
				public string Show
				{
					get
					{
						// JsonIgnore text resolved on each read from StringBuff by ShowId; null
						// when that lookup gives null.
						return (PBSettingsV3.FootholdGeneral.StringBuff[this.ShowId] == null) ? null : PBSettingsV3.FootholdGeneral.StringBuff[this.ShowId].Msg;
					}
				}
				[JsonName(2)]
				public int LevelMax
				{
					get;
					set;
				}
				[JsonName(3)]
				public int LevelDiff
				{
					get;
					set;
				}
				[JsonName(4)]
				public int BuffRegion
				{
					get;
					set;
				}
				[JsonName(5)]
				public int Map
				{
					get;
					set;
				}
				[JsonName(6)]
				public int JigsawId
				{
					get;
					set;
				}
				[JsonName(7)]
				public int BuffType
				{
					get;
					set;
				}
				[JsonName(8)]
				public int BuffUnit
				{
					get;
					set;
				}
				[JsonName(9)]
				public int BuffNum
				{
					get;
					set;
				}
				[JsonName(10)]
				public int BuffTime
				{
					get;
					set;
				}
				[JsonName(11)]
				public Json Param1
				{
					get;
					set;
				}
				[JsonName(12)]
				public Json Param2
				{
					get;
					set;
				}
				[JsonName(13)]
				public Json Param3
				{
					get;
					set;
				}
				[JsonName(14)]
				public Json Param4
				{
					get;
					set;
				}
				[JsonName(15)]
				public Json Param5
				{
					get;
					set;
				}
				/// <summary>
				/// These enum casts are unchecked; raw values with no member come through unnamed.
				/// </summary>
				public BuffRegionType RegionType
				{
					get
					{
						return (BuffRegionType)this.BuffRegion;
					}
				}
				public FootholdBuffType Type
				{
					get
					{
						return (FootholdBuffType)this.BuffType;
					}
				}
				public FootholdBuffUnit Unit
				{
					get
					{
						return (FootholdBuffUnit)this.BuffUnit;
					}
				}
				/// <summary>
				/// Counts consecutive non-null params starting at param_1 and stops at the first
				/// null, so later params after a gap are not counted.
				/// </summary>
				public int ParamsNum
				{
					get
					{
						int num = 0;
						while (this.Param(num + 1) != null)
						{
							num++;
						}
						return num;
					}
				}
				/// <summary>
				/// Reads the column named param_N by string; a missing value gives null, and any
				/// non-null value that is not Json makes the cast throw InvalidCastException.
				/// </summary>
				public Json Param(int id)
				{
					object obj = this["param_" + id];
					if (obj == null)
					{
						return null;
					}
					return (Json)obj;
				}
				/// <summary>
				/// The amount is linear in level: BuffNum at level 1 plus LevelDiff per level above
				/// it. With BuffNum 10 and LevelDiff 5, level 3 gives 20, and level 0 gives 5.
				/// </summary>
				public int GetNumber(int level)
				{
					return this.BuffNum + (level - 1) * this.LevelDiff;
				}
				/// <summary>
				/// An Absolute unit returns the level amount directly: BuffNum 10, LevelDiff 5 and
				/// level 3 give 20 whatever baseValue is. A Percentage unit scales baseValue by
				/// NumberExtension.ExPercentToRate of that amount and passes the float through
				/// FloatExtension.ExCeiling. Any other unit gives 0.
				/// </summary>
				public int GetUnit(int level, int baseValue)
				{
					int number = this.GetNumber(level);
					FootholdBuffUnit unit = this.Unit;
					if (unit == FootholdBuffUnit.Absolute)
					{
						return number;
					}
					if (unit != FootholdBuffUnit.Percentage)
					{
						return 0;
					}
					return FloatExtension.ExCeiling((float)baseValue * NumberExtension.ExPercentToRate(number));
				}
				/// <summary>
				/// A row whose filters reject the office type or buff type yields 0 rather than an
				/// error.
				/// </summary>
				public int GetUnit(OfficePointItemType type, OfficeBuffType buffType, int level, int baseValue)
				{
					if (this.CheckCondition(type, buffType))
					{
						return this.GetUnit(level, baseValue);
					}
					return 0;
				}
				public bool CheckCondition(OfficePointItemType type, OfficeBuffType buffType)
				{
					return this.CheckOfficeType(type) && this.CheckOfficeBuffType(buffType);
				}
				/// <summary>
				/// Param1 holds the accepted office types, and the first 0 or equal entry returns
				/// true. For example, [3, 5] accepts 5 but not 4, while [0] accepts any type. A
				/// missing or empty list returns false.
				/// </summary>
				private bool CheckOfficeType(OfficePointItemType type)
				{
					Json json = this.Param(1);
					if (json != null)
					{
						foreach (KeyValuePair<string, Json> current in json)
						{
							int num = (int)current.Value;
							if (num == 0)
							{
								return true;
							}
							if (num == (int)type)
							{
								return true;
							}
						}
					}
					return false;
				}
				private bool CheckOfficeBuffType(OfficeBuffType type)
				{
					Json json = this.Param(2);
					if (json != null)
					{
						foreach (KeyValuePair<string, Json> current in json)
						{
							int num = (int)current.Value;
							if (num == 0)
							{
								return true;
							}
							if (num == (int)type)
							{
								return true;
							}
						}
					}
					return false;
				}
				public int GetUnit(PlayerAbility ability, PlayerSep1 sep, PlayerAttribute attribute, PlayerRacial racial, int level, int baseValue)
				{
					if (this.CheckCondition(ability, sep, attribute, racial))
					{
						return this.GetUnit(level, baseValue);
					}
					return 0;
				}
				/// <summary>
				/// &amp;&amp; short-circuits in the order ability, sep, attribute, racial, so later
				/// Param lists are not read once one check fails.
				/// </summary>
				public bool CheckCondition(PlayerAbility ability, PlayerSep1 sep, PlayerAttribute attribute, PlayerRacial racial)
				{
					return this.CheckAbility(ability) && this.CheckSep(sep) && this.CheckAttribute(attribute) && this.CheckRacial(racial);
				}
				/// <summary>
				/// A caller passing PlayerRacial.All bypasses Param4 entirely; none of the other
				/// checks has such a bypass.
				/// </summary>
				private bool CheckRacial(PlayerRacial type)
				{
					if (type == PlayerRacial.All)
					{
						return true;
					}
					Json json = this.Param(4);
					if (json != null)
					{
						foreach (KeyValuePair<string, Json> current in json)
						{
							int num = (int)current.Value;
							if (num == 0)
							{
								return true;
							}
							if (type == (PlayerRacial)num)
							{
								return true;
							}
						}
					}
					return false;
				}
				private bool CheckAbility(PlayerAbility type)
				{
					Json json = this.Param(1);
					if (json != null)
					{
						foreach (KeyValuePair<string, Json> current in json)
						{
							int num = (int)current.Value;
							if (num == 0)
							{
								return true;
							}
							if (num == (int)type)
							{
								return true;
							}
						}
					}
					return false;
				}
				private bool CheckSep(PlayerSep1 type)
				{
					Json json = this.Param(2);
					if (json != null)
					{
						foreach (KeyValuePair<string, Json> current in json)
						{
							int num = (int)current.Value;
							if (num == 0)
							{
								return true;
							}
							if (type == (PlayerSep1)num)
							{
								return true;
							}
						}
					}
					return false;
				}
				private bool CheckAttribute(PlayerAttribute type)
				{
					Json json = this.Param(3);
					if (json != null)
					{
						foreach (KeyValuePair<string, Json> current in json)
						{
							int num = (int)current.Value;
							if (num == 0)
							{
								return true;
							}
							if (type == (PlayerAttribute)num)
							{
								return true;
							}
						}
					}
					return false;
				}
			}
		}
		public class StringBuffTable : Engine.TableV3.TableBase<FootholdGeneralTable.StringBuffTable.Row>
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
		public class ResourceTable
		{
			public class Row
			{
			}
		}
	}
}
