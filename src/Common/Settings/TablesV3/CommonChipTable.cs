/*
 * Maps common-chip ids to an icon id and a name id. It resolves the display name by looking up
 * NameId in a string table that is fetched by key on first access and then cached; Name is null
 * when no string row exists.
 */
using Engine.TableV3;

namespace Common.Settings.TablesV3
{
    public class CommonChipTable : TableBase<CommonChipTable.Row>
    {
        public class Row : TableRowBase
        {
            [JsonName(0)]
            public override int Id { get; set; }

            [JsonName(1)] public int IconId { get; set; }

            [JsonName(2)] public int NameId { get; set; }

            [JsonIgnore] public string Name => PBSettingsV3.CommonChip.String[NameId]?.Msg;
        }

        public StringTable String => _string ?? (_string = (StringTable)TableManager.GetTable("#common_chip#string"));
        private StringTable _string;


        public class StringTable : TableBase<StringTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }

                [JsonName(1)] public string Msg { get; set; }
            }
        }
    }
}
