/*
 * Holds the lightstone settings table, whose rows store a name id, plus a nested string table
 * holding the messages those ids refer to. The string table is fetched from TableManager on first
 * access and cached. Each row resolves its name through the shared PBSettingsV3.Lightstone
 * instance, not through the table object that owns it.
 */
using Engine.TableV3;

namespace Common.Settings.TablesV3
{
    public class LightstoneTable : TableBase<LightstoneTable.Row>
    {
        private StringLightstoneTable _stringLightstone;

        public StringLightstoneTable StringLightstone
        {
            get
            {
                // The first call casts the result of the lookup and stores it. Later calls return
                // the stored table and skip TableManager.
                return _stringLightstone = _stringLightstone ?? (StringLightstoneTable) TableManager.GetTable("#lightstone#string_lightstone");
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
                // Gives null when the string table has no row for NameId. When a row is found, the
                // lookup is made a second time to read Msg.
                get { return PBSettingsV3.Lightstone.StringLightstone[NameId] != null ?
                        PBSettingsV3.Lightstone.StringLightstone[NameId].Msg : null; }
            }
	    }

        public class StringLightstoneTable : TableBase<StringLightstoneTable.Row>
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
