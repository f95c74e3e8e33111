/*
 * Soul rows keep only an id and a NameId. Their name comes from a nested string table that
 * SoulTable loads from TableManager on first read and caches.
 */
using Engine.TableV3;

// ReSharper disable InconsistentNaming

namespace Common.Settings.TablesV3
{
    public class SoulTable : TableBase<SoulTable.Row>
    {
        private StringSoulTable _stringSoul;
        public StringSoulTable StringSoul { get { return _stringSoul ?? (_stringSoul = (StringSoulTable)TableManager.GetTable("#soul#string_soul")); } }

        public class Row : TableRowBase
        {
            [JsonName(0)]
            public override int Id { get; set; }

            //標題ID
            [JsonName(1)]
            public int NameId { get; set; }

            /// <summary>
            /// Goes through PBSettingsV3.Soul rather than this table instance, and gives null when
            /// that lookup yields null.
            /// </summary>
            [JsonIgnore]
            public string Name { get { return PBSettingsV3.Soul.StringSoul[NameId] == null ? null : PBSettingsV3.Soul.StringSoul[NameId].Msg; } }
        }

        public class StringSoulTable : TableBase<StringSoulTable.Row>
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
