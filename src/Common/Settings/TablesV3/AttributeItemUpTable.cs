/*
 * Maps attribute-item-up rows, each an id plus a NameId, to display text held in a nested string
 * table. A row's Name resolves NameId through the string table reached via
 * PBSettingsV3.AttributeItemUp. That string table is fetched from TableManager by key on first use
 * and then cached.
 */
using Engine.TableV3;
using UnityEngine;


namespace Common.Settings.TablesV3
{
    public class AttributeItemUpTable : TableBase<AttributeItemUpTable.Row>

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
                // through PBSettingsV3.AttributeItemUp, not through the table that holds this row.
                get { return PBSettingsV3.AttributeItemUp.StringAttributeItemUp[NameId] == null ? null : PBSettingsV3.AttributeItemUp.StringAttributeItemUp[NameId].Msg; }
            }
        }

        public class StringAttributeItemUpTable : TableBase<StringAttributeItemUpTable.Row>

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

        StringAttributeItemUpTable _stringAttributeItemUp = null;
        public StringAttributeItemUpTable StringAttributeItemUp
        {
            get
            {
                // Only a non-null result is cached, so a null from GetTable is fetched again on
                // every access. A different table type under this key makes the cast throw
                // InvalidCastException.
                return _stringAttributeItemUp == null ? _stringAttributeItemUp = (StringAttributeItemUpTable)TableManager.GetTable("#attribute_item_up#string_attribute_item_up") : _stringAttributeItemUp;
            }
        }
    }

}
