/*
 * Holds card-form rows, each with an icon path and up to twenty numbered card slots, and turns one
 * row's slots into a list of card ids. GetCards asks the row's CardId for slot 1, 2, 3 and so on
 * and stops at the first slot that reports -1.
 */
using System.Collections.Generic;
using Engine.TableV3;

namespace Common.Settings.TablesV3
{
    public class CardFormTable : TableBase<CardFormTable.Row>
    {
        /// <summary>
        /// Returns an empty list when no row has this id. For example, if slots 1 to 3 return
        /// values and slot 4 returns null, CardId(4) gives -1 and the list holds three ids. A
        /// stored -1 also ends the list and hides any later slots.
        /// </summary>
        public System.Collections.Generic.IList<int> GetCards(int id)
        {
            IList<int> cards = new List<int>();

            // The loop has no bound of its own; it ends only through one of the two breaks below.
            for (int i = 0; true; i++)
            {
                if (this[id] == null) break;

                if (this[id].CardId(i + 1) == -1) break;

                cards.Add(this[id].CardId(i + 1));
            }
            return cards;
        }

        public class Row : TableRowBase
        {
            [JsonName(0)]
            public override int Id { get; set; }

            /// <summary> 卡片圖示</summary>
            [JsonName(1)] public string IconPath { get; set; }

            /// <summary> 卡片1 </summary>
            [JsonName(2)] public int Items1 { get; set; }

            /// <summary> 卡片2 </summary>
            [JsonName(3)] public int Items2 { get; set; }

            /// <summary> 卡片3 </summary>
            [JsonName(4)] public int Items3 { get; set; }

            /// <summary> 卡片4 </summary>
            [JsonName(5)] public int Items4 { get; set; }

            /// <summary> 卡片5 </summary>
            [JsonName(6)] public int Items5 { get; set; }

            /// <summary> 卡片6 </summary>
            [JsonName(7)] public int Items6 { get; set; }

            /// <summary> 卡片7 </summary>
            [JsonName(8)] public int Items7 { get; set; }

            /// <summary> 卡片8 </summary>
            [JsonName(9)] public int Items8 { get; set; }

            /// <summary> 卡片9 </summary>
            [JsonName(10)] public int Items9 { get; set; }

            /// <summary> 卡片10 </summary>
            [JsonName(11)] public int Items10 { get; set; }

            /// <summary> 卡片11 </summary>
            [JsonName(12)] public int Items11 { get; set; }

            /// <summary> 卡片12</summary>
            [JsonName(13)] public int Items12 { get; set; }

            /// <summary> 卡片13</summary>
            [JsonName(14)] public int Items13 { get; set; }

            /// <summary> 卡片14</summary>
            [JsonName(15)] public int Items14 { get; set; }

            /// <summary> 卡片15</summary>
            [JsonName(16)] public int Items15 { get; set; }

            /// <summary> 卡片16</summary>
            [JsonName(17)] public int Items16 { get; set; }

            /// <summary> 卡片17</summary>
            [JsonName(18)] public int Items17 { get; set; }

            /// <summary> 卡片18</summary>
            [JsonName(19)] public int Items18 { get; set; }

            /// <summary> 卡片19</summary>
            [JsonName(20)] public int Items19 { get; set; }

            /// <summary> 卡片20</summary>
            [JsonName(21)] public int Items20 { get; set; }

            /// <summary>
            /// Looks the slot up through the row's string indexer under the key "items_" plus index
            /// and maps an absent value to -1; a present value is unboxed to int.
            /// </summary>
            public int CardId(int index)
            {
                var v = this["items_" + index];
                if (v == null)
                    return -1;
                return (int)v;
            }
        }
    }
}
