/*
 * Maps login-reward settings rows. Each row carries three Json payloads and a SubId, plus a nested
 * sub table of per-day reward payloads. The sub table is fetched from TableManager on first use
 * and kept in a field. A caller reads a row's reward for a given day through GetDayReward, which
 * builds a string key from the day number.
 */
using Engine.TableV3;

namespace Common.Settings.TablesV3
{
    public class LoginRewardTable : TableBase<LoginRewardTable.Row>
    {
        /// <summary>
        /// Stays null until Sub is first read; it is filled from TableManager and then reused.
        /// </summary>
        private SubTable _sub;

        public SubTable Sub
        {
            get
            {
                // The cast throws if the table registered under this key is not a SubTable.
                return _sub = _sub ?? (SubTable) TableManager.GetTable("#login_reward#sub");
            }
        }

        public class Row : TableRowBase
        {
            [JsonName(0)]
            public override int Id { get; set; }

            /// <summary>
            /// Holds the Id of a SubTable row. The property does not resolve that row itself.
            /// </summary>
            [JsonName(1)]
            public int SubId { get; set; }

            [JsonName(2)]
            public Json Attendance { get; set; }

            [JsonName(3)]
            public Json Fixed { get; set; }

            [JsonName(4)]
            public Json Cost { get; set; }
        }

        /// <summary>
        /// Has one row per schedule, with twenty-eight day columns. Column positions 1 to 28 match
        /// the day numbers, so Day5 is read from position 5.
        /// </summary>
        public class SubTable : TableBase<SubTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }

                [JsonName(1)]
                public Json Day1 { get; set; }

                [JsonName(2)]
                public Json Day2 { get; set; }

                [JsonName(3)]
                public Json Day3 { get; set; }

                [JsonName(4)]
                public Json Day4 { get; set; }

                [JsonName(5)]
                public Json Day5 { get; set; }

                [JsonName(6)]
                public Json Day6 { get; set; }

                [JsonName(7)]
                public Json Day7 { get; set; }

                [JsonName(8)]
                public Json Day8 { get; set; }

                [JsonName(9)]
                public Json Day9 { get; set; }

                [JsonName(10)]
                public Json Day10 { get; set; }

                [JsonName(11)]
                public Json Day11 { get; set; }

                [JsonName(12)]
                public Json Day12 { get; set; }

                [JsonName(13)]
                public Json Day13 { get; set; }

                [JsonName(14)]
                public Json Day14 { get; set; }

                [JsonName(15)]
                public Json Day15 { get; set; }

                [JsonName(16)]
                public Json Day16 { get; set; }

                [JsonName(17)]
                public Json Day17 { get; set; }

                [JsonName(18)]
                public Json Day18 { get; set; }

                [JsonName(19)]
                public Json Day19 { get; set; }

                [JsonName(20)]
                public Json Day20 { get; set; }

                [JsonName(21)]
                public Json Day21 { get; set; }

                [JsonName(22)]
                public Json Day22 { get; set; }

                [JsonName(23)]
                public Json Day23 { get; set; }

                [JsonName(24)]
                public Json Day24 { get; set; }

                [JsonName(25)]
                public Json Day25 { get; set; }

                [JsonName(26)]
                public Json Day26 { get; set; }

                [JsonName(27)]
                public Json Day27 { get; set; }

                [JsonName(28)]
                public Json Day28 { get; set; }

                /// <summary>
                /// Reads a day's reward by a string key rather than through the Day properties. The
                /// index is not checked against 1 to 28 before the key is built.
                /// </summary>
                public Json GetDayReward(int index)
                {
                    // Concatenates the prefix and the number, so index 7 gives the key "day_7".
                    // The value found under that key is then cast to Json.
                    var ret = this["day_" + index];
                    return (Json) ret;
                }
            }
        }
    }
}
