/*
 * Describes dialogue rows that point to a background picture and a sound by id, and carry a
 * condition, a rate and a script string. Nested tables describe script lines, whose text comes
 * from the String table through MsgId, as well as dialogue sets, check lists split by priority,
 * and picture and sound file entries. Bg and Sound are resolved through the global
 * PBSettingsV3.Dialogue rather than through this instance. All six sub-tables are fetched from
 * TableManager under "#dialogue#" keys on first read and cached once non-null.
 */
using Engine.TableV3;
using System;
using System.Collections.Generic;
using UniLinq;
using Newtonsoft.Json;

namespace Common.Settings.TablesV3
{
	public class DialogueTable : TableBase<DialogueTable.Row>
	{
		#region Row
		
		public class Row : TableRowBase
		{
			[JsonName(0)]
			public override int Id { get; set; }
			
			[JsonName(1)]
			public int BgId { get; set; }

			/// <summary>
			/// Resolved on every read and never cached in the row, so it always shows the current
			/// Pic table.
			/// </summary>
			[JsonIgnore]
            public PicTable.Row Bg
			{
                get { return PBSettingsV3.Dialogue.Pic[this.BgId]; }
			}
	
			[JsonName(2)]
			public int Position { get; set; }
	
			[JsonName(3)]
			public int SoundId { get; set; }

			/// <summary>
			/// Resolved on every read through the global Sound sub-table, in the same way as Bg.
			/// </summary>
			[JsonIgnore]
            public SoundTable.Row Sound
			{
                get { return PBSettingsV3.Dialogue.Sound[this.SoundId]; }
			}
	
			[JsonName(4)]
			public Json Condition { get; set; }

			[JsonName(5)]
			public int Rate { get; set; }

			[JsonName(6)]
			public string Scripts { get; set; }
		}
		
		#endregion

        #region ScriptTable

        public class ScriptTable : TableBase<ScriptTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }

                [JsonName(1)]
                public Json Hero { get; set; }

                [JsonName(2)]
                public int ArrowPosition { get; set; }

                [JsonName(3)]
                public int Camp { get; set; }

                [JsonName(4)]
                public int Effect { get; set; }

                [JsonName(5)]
                public int Face { get; set; }

                [JsonName(6)]
                public int MsgId { get; set; }

                /// <summary>
                /// Title-style lookup: the String row is read twice, and Msg is null when the
                /// indexer gives null for MsgId.
                /// </summary>
                [JsonIgnore]
                public string Msg
                {
                    get { return PBSettingsV3.Dialogue.String[MsgId] != null ? PBSettingsV3.Dialogue.String[MsgId].Msg : null; }
                }

                [JsonName(7)]
                public float Sec { get; set; }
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

        #region DialogueSetTable

        /// <summary>
        /// Dialogues is kept as raw Json; Priority, Param and GoMapId are plain integer columns.
        /// </summary>
        public class DialogueSetTable : TableBase<DialogueSetTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }

                [JsonName(1)]
                public int Priority { get; set; }

                [JsonName(2)]
                public int Param { get; set; }

                [JsonName(3)]
                public int GoMapId { get; set; }

                [JsonName(4)]
                public Json Dialogues { get; set; }
            }
        }

        #endregion

        #region CheckListTable

        /// <summary>
        /// Holds three priority columns as unparsed strings; GetCheckIdsByPriority picks one and
        /// turns it into ids.
        /// </summary>
        public class CheckListTable : TableBase<CheckListTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }

                [JsonName(1)]
                public string Priorty1 { get; set; }

                [JsonName(2)]
                public string Priorty2 { get; set; }

                [JsonName(3)]
                public string Priorty3 { get; set; }

                /// <summary>
                /// Maps ONCE to Priorty1, CONDITION to Priorty2 and NORMAL to Priorty3, then parses
                /// that column with ExAnalyticsStringNum. It returns null, not an empty list, when
                /// the column is empty or the priority matches none of the three cases, so callers
                /// must check for null.
                /// </summary>
                public List<int> GetCheckIdsByPriority(Dialogue.DialoguePriority priority)
                {
                    // Starting from string.Empty makes an unmatched priority fall through to the
                    // null return below.
                    string priorty = string.Empty;
                    switch (priority)
                    {
                        case Dialogue.DialoguePriority.ONCE:
                            priorty = Priorty1;
                            break;
                        case Dialogue.DialoguePriority.CONDITION:
                            priorty = Priorty2;
                            break;
                        case Dialogue.DialoguePriority.NORMAL:
                            priorty = Priorty3;
                            break;
                    }
                    if (priorty.ExIsNullOrEmpty())
                    {
                        return null;
                    }
                    return priorty.ExAnalyticsStringNum();
                }
            }
        }

        #endregion

        #region PicTable

        /// <summary>
        /// Picture and sound rows share one layout: a Filename and an integer Version.
        /// </summary>
        public class PicTable : TableBase<PicTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }

                [JsonName(1)]
                public string Filename { get; set; }

                [JsonName(2)]
                public int Version { get; set; }
            }
        }

        #endregion

        #region SoundTable

        public class SoundTable : TableBase<SoundTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }

                [JsonName(1)]
                public string Filename { get; set; }

                [JsonName(2)]
                public int Version { get; set; }
            }
        }

        #endregion
		/// <summary>
		/// Like the other sub-table properties, this caches only a non-null result of the lookup
		/// and cast.
		/// </summary>
		public ScriptTable Script
        {
            get { return this._script ?? (this._script = TableManager.GetTable("#dialogue#script") as ScriptTable); }
        }
        private ScriptTable _script;
		public StringTable String
        {
            get { return this._string ?? (this._string = TableManager.GetTable("#dialogue#string") as StringTable); }
        }
        private StringTable _string;
		public DialogueSetTable DialogueSet
        {
            get { return this._dialogueSet ?? (this._dialogueSet = TableManager.GetTable("#dialogue#dialogue_set") as DialogueSetTable); }
        }
        private DialogueSetTable _dialogueSet;
		public CheckListTable CheckList
        {
            get { return this._checkList ?? (this._checkList = TableManager.GetTable("#dialogue#check_list") as CheckListTable); }
        }
        private CheckListTable _checkList;
		public PicTable Pic
        {
            get { return this._pic ?? (this._pic = TableManager.GetTable("#dialogue#pic") as PicTable); }
        }
        private PicTable _pic;
		public SoundTable Sound
        {
            get { return this._sound ?? (this._sound = TableManager.GetTable("#dialogue#sound") as SoundTable); }
        }
        private SoundTable _sound;
	}
}
