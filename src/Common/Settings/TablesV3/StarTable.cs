/*
 * Star rows pair a NameId with a ConditionId and five integer parameters. Name goes through
 * PBSettingsV3.Star to the nested StringTable, which is loaded on first read, and returns that
 * row's Msg, or null when the lookup yields null.
 */
using Engine.TableV3;

// ReSharper disable InconsistentNaming

namespace Common.Settings.TablesV3
{
    public class StarTable : TableBase<StarTable.Row>
    {
        private StringTable _string;
        /// <summary>
        /// Cached after the first non-null GetTable result; a null result is retried on the next
        /// read.
        /// </summary>
        public StringTable String { get { return _string ?? (_string = (StringTable)TableManager.GetTable("#star#string")); } }

        /// <summary>
        /// 星魂表
        /// </summary>
        public class Row : TableRowBase
        {
            [JsonName(0)]
            public override int Id { get; set; }

            [JsonName(1)]
            public int NameId { get; set; }

            [JsonIgnore]
            public string Name { get { return PBSettingsV3.Star.String[NameId] == null ? null : PBSettingsV3.Star.String[NameId].Msg; } }

            [JsonName(2)]
            public int ConditionId { get; set; }

            [JsonName(3)]
            public int Param1 { get; set; }

            [JsonName(4)]
            public int Param2 { get; set; }

            [JsonName(5)]
            public int Param3 { get; set; }

            [JsonName(6)]
            public int Param4 { get; set; }

            [JsonName(7)]
            public int Param5 { get; set; }
        }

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
    }
}
