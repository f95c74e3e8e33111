/*
 * Maps timeline rows (time, name, season flag, file name, version, gold) and lazily loads a
 * FixedTable subtable of id-to-float values.
 */
using Engine.TableV3;
using Newtonsoft.Json;
namespace Common.Settings.TablesV3
{
    public class TimelineTable : TableBase<TimelineTable.Row>
    {
        private FixedTable _fixed;
        /// <summary>
        /// Cached after the first non-null lookup through TableManager.
        /// </summary>
        public FixedTable Fixed
        { get { return _fixed = (_fixed ?? (FixedTable)TableManager.GetTable("#timeline#fixed")); } }

        public class Row : TableRowBase
        {
            [JsonName(0)]
            public override int Id { get; set; }

            [JsonName(1)]
            public string Time { get; set; }

            [JsonName(2)]
            public string Name { get; set; }

            [JsonName(3)]
            public bool ShowSeason { get; set; }

            [JsonName(4)]
            public string FileName { get; set; }

            [JsonName(5)]
            public int Version { get; set; }

            [JsonName(6)]
            public int Gold { get; set; }
        }

        public class FixedTable : TableBase<FixedTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }

                /// <summary>
                /// A single float value keyed by Id.
                /// </summary>
                [JsonName(1)]
                public float Value { get; set; }
            }
        }
    }
}
