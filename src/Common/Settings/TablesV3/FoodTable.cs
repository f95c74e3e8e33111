/*
 * Describes food rows, whose names come from PBSettingsV3.Food.String through NameId, and a
 * food-set table whose rows hold item ids in the columns Items1 to Items4. GetFoods collects a
 * set's ids in column order through Row.FoodId and stops at the first column that gives -1.
 * FoodSet and String are fetched from TableManager on first read and cached once non-null.
 */
using Engine.TableV3;
using System;
using System.Collections;
using System.Collections.Generic;
using UniLinq;
using Newtonsoft.Json;

namespace Common.Settings.TablesV3
{
	public class FoodTable : TableBase<FoodTable.Row>
	{
		#region Row
		
		public class Row : TableRowBase
		{
			[JsonName(0)]
			public override int Id { get; set; }
			
			[JsonName(1)]
			public int NameId { get; set; }

            [JsonIgnore]
			public string Name
			{
                // The String row is looked up twice, and Name is null when the indexer gives null
                // for NameId.
                get { return PBSettingsV3.Food.String[NameId] != null ? PBSettingsV3.Food.String[NameId].Msg : null; }
			}
	
			[JsonName(2)]
			public int AbilityId { get; set; }
	
			[JsonName(3)]
			public int Mete { get; set; }
	
			[JsonName(4)]
			public int Star { get; set; }
			
		}
		
		#endregion

        #region FoodSetTable

        public class FoodSetTable : TableBase<FoodSetTable.Row>
        {
            /// <summary>
            /// Returns an empty list when the set id has no row. The loop has no upper bound, so it
            /// ends only when this[id] is null or FoodId returns -1. The row is looked up again on
            /// every pass.
            /// </summary>
            public IList<int> GetFoods(int id)
            {
                IList<int> list = new List<int>();
                for (int index = 0; true; index++)
                {
                    if (this[id] == null) break;
                    // index 0 reads column "items_1", so the columns are read from one upward.
                    if (this[id].FoodId(index + 1) == -1) break;
                    list.Add( this[id].FoodId(index + 1) );
                }
                return list;
            }

			public class Row : TableRowBase
            {
				[JsonName(0)]
				public override int Id { get; set; }
	
				[JsonName(1)]
				public string IconPath { get; set; }
	
				[JsonName(2)]
				public int Items1 { get; set; }
	
				[JsonName(3)]
				public int Items2 { get; set; }
	
				[JsonName(4)]
				public int Items3 { get; set; }
	
				[JsonName(5)]
				public int Items4 { get; set; }

                /// <summary>
                /// Looks up the column by the string key "items_" + index through the base row
                /// indexer, not through the Items properties. The (int) cast unboxes, so the stored
                /// value must be a boxed int. -1 marks a missing column, so -1 can never be
                /// returned as a real food id.
                /// </summary>
                public int FoodId(int index)
                {
                    object id = this["items_" + index];
                    if (id != null)
                        return (int)id;
                    else
                        return -1;
                }
			}
		}

        #endregion

        #region StringTable

        public class StringTable : TableBase<StringTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }

                [JsonName(1)]
                public string Msg { get; set; }
            }
        }

        #endregion

        private FoodSetTable _foodSet;

        /// <summary>
        /// The value is cached only when the cast to FoodSetTable succeeds; a null result is
        /// fetched again on the next read.
        /// </summary>
        public FoodSetTable FoodSet
        {
			get { return this._foodSet ?? (this._foodSet = TableManager.GetTable("#food#food_set") as FoodSetTable); }
        }
		private StringTable _string;

        public StringTable String
        {
			get { return this._string ?? (this._string = TableManager.GetTable("#food#string") as StringTable); }
        }
	}
}
