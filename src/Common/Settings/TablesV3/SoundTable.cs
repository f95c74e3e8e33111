/*
 * Rows for sound entries: an id, a path string and two float columns, Type and Version, with no
 * lookup logic.
 */
using System;
using Engine.TableV3;

namespace Common.Settings.TablesV3
{
    public class SoundTable : TableBase<SoundTable.Row>
    {
        public class Row : TableRowBase
        {
            [JsonName(0)]
            public override int Id { get; set; }

            [JsonName(1)]
            public string Path { get; set; }

            [JsonName(2)]
            public float Type { get; set; }

            [JsonName(3)]
            public float Version { get; set; }
        }
    }
}
