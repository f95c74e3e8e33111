/*
 * Holds consumable rows, each with a name id and four Json item columns.
 */
using Engine.TableV3;

namespace Common.Settings.TablesV3
{
    public class ConsumablesTable : TableBase<ConsumablesTable.Row>
    {
        public class Row : TableRowBase
        {
            [JsonName(0)]
            public override int Id { get; set; }

            /// <summary> 名稱Id </summary>
            [JsonName(1)] public int NameId { get; set; }

            [JsonName(2)] public Json Item1 { get; set; }

            [JsonName(3)] public Json Item2 { get; set; }

            [JsonName(4)] public Json Item3 { get; set; }

            [JsonName(5)] public Json Item4 { get; set; }

            /// <summary>
            /// Reads the value under the key "item" plus index, e.g. GetRes(2) reads "item2", and
            /// returns null when the row has none. Otherwise it returns what Json.Parse makes of
            /// the stored value.
            /// </summary>
            public Json GetRes(int index)
            {
                var v = this["item" + index];
                if (v != null)
                {
                    Json material = new Json();
                    material.IsArray = true;
                    material = Json.Parse(v);
                    return material;
                }
                return null;
            }
        }
    }
}
