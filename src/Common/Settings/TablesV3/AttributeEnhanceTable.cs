/*
 * Maps attribute-enhance rows, each an id plus a NameId, to display text held in a nested string
 * table. A row's Name resolves NameId through the string table reached via
 * PBSettingsV3.AttributeEnhance. That string table is fetched from TableManager by key on first
 * use and then cached.
 */
using Engine.TableV3;
using UnityEngine;


namespace Common.Settings.TablesV3
{
    public class AttributeEnhanceTable : TableBase<AttributeEnhanceTable.Row>

    {
        public class Row : TableRowBase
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

            [JsonIgnore]
            public string Name
            {
                // Looks NameId up twice and returns null when that lookup gives null. It goes
                // through PBSettingsV3.AttributeEnhance, not through the table that holds this
                // row.
                get { return PBSettingsV3.AttributeEnhance.StringAttributeEnhance[NameId] == null ? null : PBSettingsV3.AttributeEnhance.StringAttributeEnhance[NameId].Msg; }
            }
        }

        public class StringAttributeEnhanceTable : TableBase<StringAttributeEnhanceTable.Row>

        {
            public class Row : TableRowBase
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

        StringAttributeEnhanceTable _stringAttributeEnhance = null;
        public StringAttributeEnhanceTable StringAttributeEnhance
        {
            get
            {
                // Only a non-null result is cached, so a null from GetTable is fetched again on
                // every access. A different table type under this key makes the cast throw
                // InvalidCastException.
                return _stringAttributeEnhance == null ? _stringAttributeEnhance = (StringAttributeEnhanceTable)TableManager.GetTable("#attribute_enhance#string_attribute_enhance") : _stringAttributeEnhance;
            }
        }
    }

}
