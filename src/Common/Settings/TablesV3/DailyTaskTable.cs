/*
 * Describes daily task rows and a nested table of activity tasks, and both row types get their
 * title text from PBSettingsV3.DailyTask.String through TitleId. The ActTask and String sub-tables
 * are fetched from TableManager under fixed "#daily_task#" keys on first read and cached once
 * non-null.
 */
using Engine.TableV3;
using System;
using UniLinq;
using Newtonsoft.Json;

namespace Common.Settings.TablesV3
{
	public class DailyTaskTable : TableBase<DailyTaskTable.Row>
	{


		#region Row
		
		public class Row : TableRowBase
		{
			[JsonName(0)]
			public override int Id { get; set; }
			
			[JsonName(1)]
			public int TitleId { get; set; }

            /// <summary>
            /// JsonIgnore keeps this derived text out of Newtonsoft serialization; only TitleId is
            /// stored.
            /// </summary>
            [JsonIgnore]
			public string Title
			{
                // The String row is looked up twice on each read, and Title is null when that
                // lookup gives null for TitleId.
                get { return PBSettingsV3.DailyTask.String[TitleId] != null ? PBSettingsV3.DailyTask.String[TitleId].Msg : null; }
			}
	
			[JsonName(2)]
			public int Achieve { get; set; }
	
			[JsonName(3)]
			public Json Reward1 { get; set; }
	
			[JsonName(4)]
			public Json Reward2 { get; set; }
			
		}
		
		#endregion

        #region ActTaskTable

        /// <summary>
        /// Compared with Row, the Type column at position 2 moves Achieve and both rewards one
        /// position later, and MailReward adds a seventh column.
        /// </summary>
        public class ActTaskTable : TableBase<ActTaskTable.Row>
        {
			public class Row : TableRowBase
			{
				[JsonName(0)]
				public override int Id { get; set; }
	
				[JsonName(1)]
				public int TitleId { get; set; }
	
                [JsonIgnore]
				public string Title
					{
                    // Activity tasks use the same DailyTask string table as daily tasks; there is
                    // no separate string table for them.
                    get { return PBSettingsV3.DailyTask.String[TitleId] != null ? PBSettingsV3.DailyTask.String[TitleId].Msg : null; }
				}
				[JsonName(2)]
				public int Type { get; set; }
	
				[JsonName(3)]
				public int Achieve { get; set; }
	
				[JsonName(4)]
				public Json Reward1 { get; set; }
	
				[JsonName(5)]
				public Json Reward2 { get; set; }
	
				[JsonName(6)]
				public int MailReward { get; set; }
				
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
		public ActTaskTable ActTask
        {
            // The value is cached only when the cast to ActTaskTable succeeds; a null result makes
            // the next read query TableManager again.
            get { return this._actTask ?? (this._actTask = TableManager.GetTable("#daily_task#act_task") as ActTaskTable); }
        }
        private ActTaskTable _actTask;
		public StringTable String
        {
            get { return this._string ?? (this._string = TableManager.GetTable("#daily_task#string") as StringTable); }
        }
        private StringTable _string;
	}
}
