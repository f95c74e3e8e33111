/*
 * Groups the foothold operation tables (recruit, buybuff, inn, inn_sub) behind one ITable that
 * lazily caches each from TableManager under a "#foothold_operation#..." key and holds no rows
 * itself. The recruit, buybuff and inn_sub rows store a cost as separate type, id and quantity
 * columns. Table-level helpers look a row up by id and turn such a triple into an IResourceItem
 * via PBResource.GetResoureItemFromPackage, whose argument order is type, quantity, id.
 * InnSubTable.GetItemResource builds the same kind of item from positions in the Item JSON array
 * instead of from columns.
 */
using System;
using UnityEngine;
using Engine;

namespace Common.Settings.TablesV3
{
	public class FootholdOperationTable : Engine.TableV3.ITable
	{
		private FootholdOperationTable.RecruitTable _recruit;
		private FootholdOperationTable.BuybuffTable _buybuff;
		private FootholdOperationTable.InnTable _inn;
		private FootholdOperationTable.InnSubTable _innSub;
		public FootholdOperationTable.RecruitTable Recruit
		{
			get
			{
				// As in the other containers, a null result from GetTable is cached as null, so
				// the lookup repeats on the next read.
				FootholdOperationTable.RecruitTable result = this._recruit ?? ((FootholdOperationTable.RecruitTable)Engine.TableV3.TableManager.GetTable("#foothold_operation#recruit"));
				this._recruit = result;
				return result;
			}
		}
		public FootholdOperationTable.BuybuffTable Buybuff
		{
			get
			{
				FootholdOperationTable.BuybuffTable result = this._buybuff ?? ((FootholdOperationTable.BuybuffTable)Engine.TableV3.TableManager.GetTable("#foothold_operation#buybuff"));
				this._buybuff = result;
				return result;
			}
		}
		public FootholdOperationTable.InnTable Inn
		{
			get
			{
				FootholdOperationTable.InnTable result = this._inn ?? ((FootholdOperationTable.InnTable)Engine.TableV3.TableManager.GetTable("#foothold_operation#inn"));
				this._inn = result;
				return result;
			}
		}
		public FootholdOperationTable.InnSubTable InnSub
		{
			get
			{
				FootholdOperationTable.InnSubTable result = this._innSub ?? ((FootholdOperationTable.InnSubTable)Engine.TableV3.TableManager.GetTable("#foothold_operation#inn_sub"));
				this._innSub = result;
				return result;
			}
		}
		/// <summary>
		/// The container answers every id with the shared null row; AddRow and ContainsRow below
		/// throw because rows live only in the nested tables.
		/// </summary>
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
		public class RecruitTable : Engine.TableV3.TableBase<FootholdOperationTable.RecruitTable.Row>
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
				public int RecruitType
				{
					get;
					set;
				}
				[JsonName(2)]
				public int RecruitId
				{
					get;
					set;
				}
				[JsonName(3)]
				public int RecruitQuantity
				{
					get;
					set;
				}
				[JsonName(4)]
				public int CostType
				{
					get;
					set;
				}
				[JsonName(5)]
				public int CostId
				{
					get;
					set;
				}
				[JsonName(6)]
				public int CostQuantity
				{
					get;
					set;
				}
				[JsonName(7)]
				public int RefillTime
				{
					get;
					set;
				}
				[JsonName(8)]
				public int RefillMax
				{
					get;
					set;
				}
				/// <summary>
				/// Both casts are unchecked, so a type code with no ResourceItemType member comes
				/// through unnamed.
				/// </summary>
				public ResourceItemType CostResType
				{
					get
					{
						return (ResourceItemType)this.CostType;
					}
				}
				public ResourceItemType RecrutiResType
				{
					get
					{
						return (ResourceItemType)this.RecruitType;
					}
				}
			}
			/// <summary>
			/// Builds the cost item from CostType, CostQuantity and CostId, reordered into the
			/// call's (type, quantity, id) order; base[id] is looked up once per argument.
			/// </summary>
			public IResourceItem GetRecruitResource(int id)
			{
				return Common.Resource.PBResource.GetResoureItemFromPackage(base[id].CostResType, base[id].CostQuantity, base[id].CostId);
			}
			/// <summary>
			/// Builds the recruited item the same way from RecruitType, RecruitQuantity and
			/// RecruitId.
			/// </summary>
			public IResourceItem GetRecruitItem(int id)
			{
				return Common.Resource.PBResource.GetResoureItemFromPackage(base[id].RecrutiResType, base[id].RecruitQuantity, base[id].RecruitId);
			}
		}
		public class BuybuffTable : Engine.TableV3.TableBase<FootholdOperationTable.BuybuffTable.Row>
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
				public int BuffId
				{
					get;
					set;
				}
				[JsonName(2)]
				public int CostType
				{
					get;
					set;
				}
				[JsonName(3)]
				public int CostId
				{
					get;
					set;
				}
				[JsonName(4)]
				public int CostQuantity
				{
					get;
					set;
				}
				public ResourceItemType CostResType
				{
					get
					{
						return (ResourceItemType)this.CostType;
					}
				}
			}
			/// <summary>
			/// Builds the cost of buying the buff from the row's cost triple, in the same (type,
			/// quantity, id) order as the recruit helpers.
			/// </summary>
			public IResourceItem GetBuffResource(int id)
			{
				return Common.Resource.PBResource.GetResoureItemFromPackage(base[id].CostResType, base[id].CostQuantity, base[id].CostId);
			}
		}
		public class InnTable : Engine.TableV3.TableBase<FootholdOperationTable.InnTable.Row>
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
				public Json Item
				{
					get;
					set;
				}
				/// <summary>
				/// Counts the elements of Item, so Item must be non-null when this is read.
				/// </summary>
				public int ItemCount
				{
					get
					{
						return this.Item.Count;
					}
				}
			}
		}
		public class InnSubTable : Engine.TableV3.TableBase<FootholdOperationTable.InnSubTable.Row>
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
				public Json Item
				{
					get;
					set;
				}
				[JsonName(2)]
				public int Max
				{
					get;
					set;
				}
				[JsonName(3)]
				public int AchieveId
				{
					get;
					set;
				}
				[JsonName(4)]
				public int CostType
				{
					get;
					set;
				}
				[JsonName(5)]
				public int CostId
				{
					get;
					set;
				}
				[JsonName(6)]
				public int CostQuantity
				{
					get;
					set;
				}
				public ResourceItemType CostResType
				{
					get
					{
						return (ResourceItemType)this.CostType;
					}
				}
			}
			/// <summary>
			/// Builds the cost item from the row's cost columns, in the same argument order as the
			/// other tables.
			/// </summary>
			public IResourceItem GetBuyResource(int id)
			{
				return Common.Resource.PBResource.GetResoureItemFromPackage(base[id].CostResType, base[id].CostQuantity, base[id].CostId);
			}
			/// <summary>
			/// Item is read positionally as [type, id, quantity] and reordered for the call. For
			/// example, Item [2, 1001, 5] gives type 2, quantity 5 and id 1001. Item needs at least
			/// three elements.
			/// </summary>
			public IResourceItem GetItemResource(int id)
			{
				return Common.Resource.PBResource.GetResoureItemFromPackage((ResourceItemType)((int)base[id].Item[0]), (int)base[id].Item[2], (int)base[id].Item[1]);
			}
		}
	}
}
