/*
 * Maps mall settings rows and a nested string table that holds the names and descriptions of mall
 * entries. The string table is fetched lazily and cached. Each row reads its name through
 * PBSettingsV3.Mall and its currency name through the Token or Basic settings, depending on the
 * currency type.
 */
using System;
using Engine.TableV3;

namespace Common.Settings.TablesV3
{
    public class MallTable : TableBase<MallTable.Row>
    {
        private StringTable _string;

        public StringTable String
        {
            get
            {
                // The first access casts and stores the table; later accesses reuse the stored
                // field.
                return _string = _string ?? (StringTable) TableManager.GetTable("#mall#string");
			}
        }

        public class Row : TableRowBase
        {
            [JsonName(0)]
            public override int Id { get; set; }

            [JsonName(1)]
            public int NameId { get; set; }

            [JsonIgnore]
            public string Name
            {
                // Gives null when the string table has no row for NameId; otherwise it does a
                // second lookup to read Name.
                get { return PBSettingsV3.Mall.String[NameId] != null ? PBSettingsV3.Mall.String[NameId].Name : null; }
            }

            [JsonName(2)]
            public int Limit { get; set; }

            [JsonName(3)]
            public int CurrencyId { get; set; }

            [JsonName(4)]
            public int CurrencySub { get; set; }

            [JsonName(5)]
            public int Money { get; set; }

            [JsonName(6)]
            public int MoneyTen { get; set; }

            [JsonName(7)]
            public int Items { get; set; }

            [JsonName(8)]
            public bool Plus { get; set; }

            [JsonName(9)]
            public string UpTime { get; set; }

            [JsonName(10)]
            public string DownTime { get; set; }

            [JsonName(11)]
            public string DiscountMsg { get; set; }

            [JsonName(12)]
            public string BannerPic { get; set; }

            [JsonName(13)]
            public string TitlePic { get; set; }

            public ResourceItemType Currency
            {
                get
                {
                    // A plain cast: any stored integer becomes a ResourceItemType value, with no
                    // range check.
                    return (ResourceItemType) CurrencyId;
				}
			}

            public string CurrencyName
            {
                get
                {
                    // Token currencies are named from the Token table indexed by CurrencySub.
                    // Every other currency is named from the Basic table indexed by CurrencyId.
                    // For example, a TOKEN row reads PBSettingsV3.Token[CurrencySub].Name, with no
                    // null check on the row that is returned.
                    if (Currency == ResourceItemType.TOKEN)
                    {
                        return PBSettingsV3.Token[CurrencySub].Name;
                    }

                    return PBSettingsV3.Basic[CurrencyId].CnName;
				}
			}
	    }

        public class StringTable : TableBase<StringTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }
                [JsonName(1)]
                public string Name { get; set; }
                [JsonName(2)]
                public string Description { get; set; }
            }
        } 
    }
}
