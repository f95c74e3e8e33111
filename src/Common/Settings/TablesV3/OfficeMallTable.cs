/*
 * Gives typed access to the office mall table. Each Row holds up to three cost slots (type, item,
 * quantity) and one obtain slot, and its name is resolved through the OfficeMall String sub-table.
 * The four sub-tables are looked up in TableManager by "#office_mall#..." key on first access and
 * cached in private fields, and looked up again while the result is null.
 */
namespace Common.Settings.TablesV3
{
    using Engine.TableV3;
    using System;

    public class OfficeMallTable : TableBase<Common.Settings.TablesV3.OfficeMallTable.Row>
    {
        private CondTable _cond;
        private SkillTable _skill;
        private StringTable _string;
        private FixedTypeTable _fixedType;

        /// <summary>
        /// Each property returns its cached table, or fetches it by key and casts it. A table of
        /// another type makes the cast throw InvalidCastException.
        /// </summary>
        public CondTable Cond =>
            ((this._cond != null) ? this._cond : (this._cond = (CondTable) TableManager.GetTable("#office_mall#cond")));

        public FixedTypeTable FixedType =>
            ((this._fixedType != null) ? this._fixedType : (this._fixedType = (FixedTypeTable) TableManager.GetTable("#office_mall#fixed_type")));

        public SkillTable Skill =>
            ((this._skill != null) ? this._skill : (this._skill = (SkillTable) TableManager.GetTable("#office_mall#skill")));

        public StringTable String =>
            ((this._string != null) ? this._string : (this._string = (StringTable) TableManager.GetTable("#office_mall#string")));

        public class CondTable : TableBase<Common.Settings.TablesV3.OfficeMallTable.CondTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }
            }
        }

        public class FixedTypeTable : TableBase<Common.Settings.TablesV3.OfficeMallTable.FixedTypeTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }

                [JsonName(1)]
                public int ExtraType { get; set; }
            }
        }

        public class Row : TableRowBase
        {
            [JsonName(0)]
            public override int Id { get; set; }

            [JsonName(1)]
            public int NameId { get; set; }

            /// <summary>
            /// Reads Name, not Msg, of the OfficeMall String row for NameId, and returns null when
            /// that lookup yields null.
            /// </summary>
            [JsonIgnore]
            public string Name =>
                ((Common.Settings.PBSettingsV3.OfficeMall.String[this.NameId] != null) ? Common.Settings.PBSettingsV3.OfficeMall.String[this.NameId].Name : null);

            [JsonName(2)]
            public int OfficeType { get; set; }

            [JsonName(3)]
            public int ItemLv { get; set; }

            [JsonName(4)]
            public string ImgUrl { get; set; }

            /// <summary>
            /// The three numbered cost slots. CostType, CostItem and CostQuantity below address a
            /// slot by number instead of by property.
            /// </summary>
            [JsonName(5)]
            public int CostType1 { get; set; }

            [JsonName(6)]
            public int CostItem1 { get; set; }

            [JsonName(7)]
            public int CostQuantity1 { get; set; }

            [JsonName(8)]
            public int CostType2 { get; set; }

            [JsonName(9)]
            public int CostItem2 { get; set; }

            [JsonName(10)]
            public int CostQuantity2 { get; set; }

            [JsonName(11)]
            public int CostType3 { get; set; }

            [JsonName(12)]
            public int CostItem3 { get; set; }

            [JsonName(13)]
            public int CostQuantity3 { get; set; }

            [JsonName(14)]
            public int ObtainType { get; set; }

            [JsonName(15)]
            public int ObtainItem { get; set; }

            [JsonName(0x10)]
            public int ObtainQuantity { get; set; }

            /// <summary>
            /// Looks the value up through the base indexer with a snake_case key, so nID 2 reads
            /// "cost_type_2". Null becomes 0, and any other value must be a boxed int.
            /// </summary>
            public int CostType(int nID)
            {
                object obj2 = base[$"cost_type_{nID}"];
                return ((obj2 == null) ? 0 : ((int) obj2));
            }

            public int CostItem(int nID)
            {
                object obj2 = base[$"cost_item_{nID}"];
                return ((obj2 == null) ? 0 : ((int) obj2));
            }

            public int CostQuantity(int nID)
            {
                object obj2 = base[$"cost_quantity_{nID}"];
                return ((obj2 == null) ? 0 : ((int) obj2));
            }
        }

        public class SkillTable : TableBase<Common.Settings.TablesV3.OfficeMallTable.SkillTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }

                [JsonName(1)]
                public int Lv { get; set; }

                [JsonName(2)]
                public int Recovery { get; set; }

                [JsonName(3)]
                public int Output { get; set; }
            }
        }

        /// <summary>
        /// Holds both Name, which OfficeMallTable.Row.Name reads, and Msg.
        /// </summary>
        public class StringTable : TableBase<Common.Settings.TablesV3.OfficeMallTable.StringTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }

                [JsonName(1)]
                public string Name { get; set; }

                [JsonName(2)]
                public string Msg { get; set; }
            }
        }
    }
}
