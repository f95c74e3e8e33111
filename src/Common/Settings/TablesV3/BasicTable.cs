/*
 * Holds basic rows keyed by resource item type and turns them into display text. A nested string
 * table is fetched from TableManager on first use and cached. GetNotEnoughStr builds its message
 * from GetResourceName.
 */
using System;
using Engine.TableV3;

namespace Common.Settings.TablesV3
{
    public class BasicTable : TableBase<BasicTable.Row>
    {
        #region StringBasic

        public class StringBasicTable : TableBase<StringBasicTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }
                [JsonName(1)]
                public string CnName { get; set; }
            }
        }

        private StringBasicTable _stringBasic;

        public StringBasicTable StringBasic
        {
            get
            {
                // The first non-null lookup is cached. A null result is looked up again on the
                // next access, and a table of another type makes the cast throw.
                return _stringBasic ?? (_stringBasic =
                    (StringBasicTable) TableManager.GetTable("#basic#string_basic"));
            }
        }

        #endregion


        public class Row : TableRowBase
        {
            [JsonName(0)]
            public override int Id { get; set; }
            [JsonName(1)]
            public string CnName { get; set; }
            [JsonName(2)]
            public bool LeftAmount { get; set; }
        }

        public string GetResourceName(ResourceItemType itemType)
        {
            // The enum value is used directly as the row id, so a type with no matching row gives
            // null here.
            Row row = this[(int)itemType];

            if (row != null)
            {
                return row.CnName;
            }

            return string.Empty;
        }

        public string GetNotEnoughStr(ResourceItemType itemType)
        {
            // Message 16047 serves as the format string, and the resource name is its only
            // argument, which is empty when no row matches.
            return string.Format(PBSettingsV3.String[16047].Msg, GetResourceName(itemType))
            ;
        }
    }

}
