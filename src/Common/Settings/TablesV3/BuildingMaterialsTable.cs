/*
 * Describes building-material rows and two sub-tables fetched on first use: a string table for
 * type and material names, and a set table that groups material ids. Each material Row finds its
 * TypeName and MaterialName in the string table through the global PBSettingsV3.BuildingMaterials
 * instance, so a name is null when its id has no string row. The set table turns one row's
 * numbered item slots into a list by probing slot 1, 2, 3 and so on until a slot has no value.
 */
using System;
using System.Collections.Generic;
using Engine.TableV3;

namespace Common.Settings.TablesV3
{
    public class BuildingMaterialsTable : TableBase<BuildingMaterialsTable.Row>
    {
        public class Row : TableRowBase
        {
            [JsonName(0)]
            public override int Id { get; set; }

            /// <summary> 類型 </summary>
            [JsonName(1)] public int Type { get; set; }

            /// <summary> 星等 </summary>
            [JsonName(2)] public int Star { get; set; }

            /// <summary> 類型NameId </summary>
            [JsonName(3)] public int TypeNameId { get; set; }
            /// <summary> 類型名稱 </summary>
            [JsonIgnore] public string TypeName => PBSettingsV3.BuildingMaterials.StringBuildingMaterials[TypeNameId]?.Msg;

            /// <summary> 材料NameId </summary>
            [JsonName(4)] public int MaterialNameId { get; set; }
            /// <summary> 材料名稱 </summary>
            [JsonIgnore] public string MaterialName => PBSettingsV3.BuildingMaterials.StringBuildingMaterials[MaterialNameId]?.Msg;
        }

        /// <summary>
        /// Fetched from TableManager by key on first access and cached in the field below. A null
        /// result is not cached, so the lookup repeats on the next access, and a table of another
        /// type makes the cast throw InvalidCastException.
        /// </summary>
        public StringBuildingMaterialsTable StringBuildingMaterials => _stringBuildingMaterials ?? (_stringBuildingMaterials = (StringBuildingMaterialsTable)TableManager.GetTable("#building_materials#string_building_materials"));
        private StringBuildingMaterialsTable _stringBuildingMaterials;

        public class StringBuildingMaterialsTable : TableBase<StringBuildingMaterialsTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }

                /// <summary> Msg </summary>
                [JsonName(1)] public string Msg { get; set; }
            }
        }

        public BuildingMaterialsSetTable BuildingMaterialsSet => _buildingMaterialsSet ?? (_buildingMaterialsSet = (BuildingMaterialsSetTable)TableManager.GetTable("#building_materials#building_materials_set"));
        private BuildingMaterialsSetTable _buildingMaterialsSet;

        public class BuildingMaterialsSetTable : TableBase<BuildingMaterialsSetTable.Row>
        {
            /// <summary>
            /// Collects the item ids of one set row, probing slots from 1 upward. Returns an empty
            /// list when no row has this id; a slot whose stored value is -1 ends the list just
            /// like an absent slot, so ids after it are never read.
            /// </summary>
            public IList<int> GetBuildingMaterials(int id)
            {
                IList<int> buildingMaterials = new List<int>();
                for (int i = 0; true; i++)
                {
                    if (this[id] == null) break;

                    if (this[id].BuildingMaterialsId(i + 1) == -1) break;

                    buildingMaterials.Add(this[id].BuildingMaterialsId(i + 1));
                }
                return buildingMaterials;
            }

            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }

                /// <summary> 物品图示</summary>
                [JsonName(1)] public string IconPath { get; set; }

                /// <summary> 物品1 </summary>
                [JsonName(2)] public int Items1 { get; set; }

                /// <summary> 物品2 </summary>
                [JsonName(3)] public int Items2 { get; set; }

                /// <summary> 物品3 </summary>
                [JsonName(4)] public int Items3 { get; set; }

                /// <summary> 物品4 </summary>
                [JsonName(5)] public int Items4 { get; set; }

                /// <summary> 物品5 </summary>
                [JsonName(6)] public int Items5 { get; set; }

                /// <summary>
                /// Reads the slot through the row's string indexer under the key "items_" plus
                /// index, e.g. index 3 reads "items_3", and returns -1 when the row has no value
                /// under that key.
                /// </summary>
                public int BuildingMaterialsId(int index)
                {
                    var v = this["items_" + index];
                    if (v == null)
                        return -1;
                    return (int)v;
                }
            }
        }
    }
}
