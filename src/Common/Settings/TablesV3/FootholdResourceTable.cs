/*
 * Each row holds LvMax, up to five source/type/items triples and ten gift ids, all read from
 * positional JSON columns. GetRes and GetGift reach these by building a column name from an index
 * and reading it through the row's string indexer, so GetRes takes 1 to 5 and GetGift takes 1 to
 * 10.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Engine;

namespace Common.Settings.TablesV3
{
	public class FootholdResourceTable : Engine.TableV3.TableBase<FootholdResourceTable.Row>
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
			public int LvMax
			{
				get;
				set;
			}
			[JsonName(2)]
			public int Source1
			{
				get;
				set;
			}
			[JsonName(3)]
			public int Type1
			{
				get;
				set;
			}
			[JsonName(4)]
			public int Items1
			{
				get;
				set;
			}
			[JsonName(5)]
			public int Source2
			{
				get;
				set;
			}
			[JsonName(6)]
			public int Type2
			{
				get;
				set;
			}
			[JsonName(7)]
			public int Items2
			{
				get;
				set;
			}
			[JsonName(8)]
			public int Source3
			{
				get;
				set;
			}
			[JsonName(9)]
			public int Type3
			{
				get;
				set;
			}
			[JsonName(10)]
			public int Items3
			{
				get;
				set;
			}
			[JsonName(11)]
			public int Source4
			{
				get;
				set;
			}
			[JsonName(12)]
			public int Type4
			{
				get;
				set;
			}
			[JsonName(13)]
			public int Items4
			{
				get;
				set;
			}
			[JsonName(14)]
			public int Source5
			{
				get;
				set;
			}
			[JsonName(15)]
			public int Type5
			{
				get;
				set;
			}
			[JsonName(16)]
			public int Items5
			{
				get;
				set;
			}
			[JsonName(17)]
			public int Gift1
			{
				get;
				set;
			}
			[JsonName(18)]
			public int Gift2
			{
				get;
				set;
			}
			[JsonName(19)]
			public int Gift3
			{
				get;
				set;
			}
			[JsonName(20)]
			public int Gift4
			{
				get;
				set;
			}
			[JsonName(21)]
			public int Gift5
			{
				get;
				set;
			}
			[JsonName(22)]
			public int Gift6
			{
				get;
				set;
			}
			[JsonName(23)]
			public int Gift7
			{
				get;
				set;
			}
			[JsonName(24)]
			public int Gift8
			{
				get;
				set;
			}
			[JsonName(25)]
			public int Gift9
			{
				get;
				set;
			}
			[JsonName(26)]
			public int Gift10
			{
				get;
				set;
			}
			/// <summary>
			/// GetRes(3), for example, returns [Source3, Type3, Items3]. A zero source or type logs
			/// a message and returns null, while a zero items count is kept. If the indexer returns
			/// null for a name, the (int) unboxing throws NullReferenceException.
			/// </summary>
			public List<int> GetRes(int index)
			{
				int num = (int)this["source_" + index];
				int num2 = (int)this["type_" + index];
				int num3 = (int)this["items_" + index];
				if (num == 0 || num2 == 0)
				{
					object[] args = new object[1];
					args[0] = "資源型據點 Source || Type is null";
					DebugEx.Log(args);
					return null;
				}
				return new List<int>
				{
					num,
					num2,
					num3
				};
			}
			/// <summary>
			/// Reads the column named gift_N with no zero check, so GetGift(4) returns Gift4 even
			/// when it is 0; callers must treat 0 themselves.
			/// </summary>
			public int GetGift(int index)
			{
				return (int)this["gift_" + index];
			}
		}
	}
}
