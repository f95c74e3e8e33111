/*
 * Defines the technology table: each row has a base id, an attribute and type, a Release flag, and
 * per-level JSON data (Lv1 to Lv60). Army ids are derived from a row's Id and a step, in a stride
 * of 5. The per-level data gives attack, defence and the player level needed to unlock it. The
 * table lazily loads a condition subtable with unlock and evolution requirements and a string
 * subtable. GetAllIDs walks a cached id array and keeps released rows, while level checks compare
 * entries with PBDatas.UserData.Level.
 */
using System.Collections.Generic;
using Engine.TableV3;
using Newtonsoft.Json;
using Common.Data;
using Common.Players;
using UniLinq;

namespace Common.Settings.TablesV3
{
    public class TechnologyTable : TableBase<TechnologyTable.Row>
    {    
        private ConditionTable _condition;
        /// <summary>
        /// Both subtables are fetched from TableManager on first access and cached once non-null.
        /// </summary>
        public ConditionTable Condition
        { get { return _condition = (_condition ?? (ConditionTable)TableManager.GetTable("#technology#condition")); } }
     

        private StringTable _string;
        public StringTable String
        { get { return _string = (_string ?? (StringTable)TableManager.GetTable("#technology#string")); } }

        /// <summary>
        /// String copies of every row id in PBSettingsV3.Technology, built on first use and kept
        /// for the life of the instance.
        /// </summary>
        private string[] _keys = null;
        public string[] ArmyKyes
        {
            get { return _keys ?? (_keys = PBSettingsV3.Technology.Select(row => row.Id.ToString()).ToArray()); }
        }

        /// <summary>
        /// A step of 0 is treated as step 1. A missing tecID is logged before the row is indexed.
        /// </summary>
        public int GetArmyId(int tecID, int step)
        {
            if (step == 0)
            {
                step = 1;
            }
            if( ContainsRow(tecID) == false )
            {
                DebugEx.Log(" Error TECID" , tecID);
            }
            return this[tecID].GetArmyIDbyStep(step);
        }

        /// <summary>
        /// Returns the ids of rows whose Release flag is true, in key order.
        /// </summary>
        public List<int> GetAllIDs()
        {
            List<int> ids = new List<int>();

            
            for (int i = 0; i < ArmyKyes.Length; i++)
            {
                int intID = System.Convert.ToInt32(ArmyKyes[i]);
                if (this[intID].Release == false)
                    continue;

                ids.Add(intID);
            }
            return ids;
        }
        public class Row : TableRowBase
        {
            [JsonName(0)]
            public override int Id { get; set; }
            [JsonName(1)]
            public int AttributeId { get; set; }
            public PlayerAttribute Attribute
            { get { return (PlayerAttribute)AttributeId; } }
            [JsonName(2)]
            public int Racial { get; set; }
            [JsonName(3)]
            public int TypeId { get; set; }
            public PlayerSep1 Type
            { get { return (PlayerSep1)TypeId; } }
            [JsonName(4)]
            public bool Release { get; set; }
            [JsonName(5)]
            public Json Lv1 { get; set; }
            [JsonName(6)]
            public Json Lv2 { get; set; }
            [JsonName(7)]
            public Json Lv3 { get; set; }
            [JsonName(8)]
            public Json Lv4 { get; set; }
            [JsonName(9)]
            public Json Lv5 { get; set; }
            [JsonName(10)]
            public Json Lv6 { get; set; }
            [JsonName(11)]
            public Json Lv7 { get; set; }
            [JsonName(12)]
            public Json Lv8 { get; set; }
            [JsonName(13)]
            public Json Lv9 { get; set; }
            [JsonName(14)]
            public Json Lv10 { get; set; }
            [JsonName(15)]
            public Json Lv11 { get; set; }
            [JsonName(16)]
            public Json Lv12 { get; set; }
            [JsonName(17)]
            public Json Lv13 { get; set; }
            [JsonName(18)]
            public Json Lv14 { get; set; }
            [JsonName(19)]
            public Json Lv15 { get; set; }
            [JsonName(20)]
            public Json Lv16 { get; set; }
            [JsonName(21)]
            public Json Lv17 { get; set; }
            [JsonName(22)]
            public Json Lv18 { get; set; }
            [JsonName(23)]
            public Json Lv19 { get; set; }
            [JsonName(24)]
            public Json Lv20 { get; set; }
            [JsonName(25)]
            public Json Lv21 { get; set; }
            [JsonName(26)]
            public Json Lv22 { get; set; }
            [JsonName(27)]
            public Json Lv23 { get; set; }
            [JsonName(28)]
            public Json Lv24 { get; set; }
            [JsonName(29)]
            public Json Lv25 { get; set; }
            [JsonName(30)]
            public Json Lv26 { get; set; }
            [JsonName(31)]
            public Json Lv27 { get; set; }
            [JsonName(32)]
            public Json Lv28 { get; set; }
            [JsonName(33)]
            public Json Lv29 { get; set; }
            [JsonName(34)]
            public Json Lv30 { get; set; }
            [JsonName(35)]
            public Json Lv31 { get; set; }
            [JsonName(36)]
            public Json Lv32 { get; set; }
            [JsonName(37)]
            public Json Lv33 { get; set; }
            [JsonName(38)]
            public Json Lv34 { get; set; }
            [JsonName(39)]
            public Json Lv35 { get; set; }
            [JsonName(40)]
            public Json Lv36 { get; set; }
            [JsonName(41)]
            public Json Lv37 { get; set; }
            [JsonName(42)]
            public Json Lv38 { get; set; }
            [JsonName(43)]
            public Json Lv39 { get; set; }
            [JsonName(44)]
            public Json Lv40 { get; set; }
            [JsonName(45)]
            public Json Lv41 { get; set; }
            [JsonName(46)]
            public Json Lv42 { get; set; }
            [JsonName(47)]
            public Json Lv43 { get; set; }
            [JsonName(48)]
            public Json Lv44 { get; set; }
            [JsonName(49)]
            public Json Lv45 { get; set; }
            [JsonName(50)]
            public Json Lv46 { get; set; }
            [JsonName(51)]
            public Json Lv47 { get; set; }
            [JsonName(52)]
            public Json Lv48 { get; set; }
            [JsonName(53)]
            public Json Lv49 { get; set; }
            [JsonName(54)]
            public Json Lv50 { get; set; }
            [JsonName(55)]
            public Json Lv51 { get; set; }
            [JsonName(56)]
            public Json Lv52 { get; set; }
            [JsonName(57)]
            public Json Lv53 { get; set; }
            [JsonName(58)]
            public Json Lv54 { get; set; }
            [JsonName(59)]
            public Json Lv55 { get; set; }
            [JsonName(60)]
            public Json Lv56 { get; set; }
            [JsonName(61)]
            public Json Lv57 { get; set; }
            [JsonName(62)]
            public Json Lv58 { get; set; }
            [JsonName(63)]
            public Json Lv59 { get; set; }
            [JsonName(64)]
            public Json Lv60 { get; set; }


            /// <summary>
            /// Army ids advance by 5 per step: Id 3 gives 3, 8 and 13 for steps 1, 2 and 3.
            /// </summary>
            public int GetArmyIDbyStep(int nStep)
            {
                return Id + 5 * (nStep - 1);
            }

            /// <summary>
            /// Fixed at three steps; GetAllArmysIDbyTecID relies on this count.
            /// </summary>
            public int GetStepMax()
            {
                return 3;
            }
            /// <summary>
            /// Ids for steps 1 to GetStepMax(); for Id 3 the list is [3, 8, 13].
            /// </summary>
            public List<int> GetAllArmysIDbyTecID()
            {
                List<int> armys = new List<int>();
                for (int i = 0; i < GetStepMax(); i++)
                {
                    int armyId = GetArmyIDbyStep(i + 1);
                    armys.Add(armyId);
                }
                return armys;
            }


            /// <summary>
            /// Looks up the level entry under the key "lv_" followed by LV (for example "lv_4"),
            /// returning null when that lookup yields nothing.
            /// </summary>
            public Json Ability( int LV )
            {
                object value = this["lv_" + LV];
                if ( value == null )
                    return null;

                return (Json)value;
            }

            /// <summary>
            /// Element 2 of the level entry is the player level the code compares against for
            /// unlocking.
            /// </summary>
            public int UnlockPlayerLevel( int LV )
            {
                return (int)Ability( LV )[2];
            }

            /// <summary>
            /// Attack is element 0 of the level entry, or 0 when there is no entry. ConfigTecDef
            /// reads element 1 the same way.
            /// </summary>
            public int ConfigTecAtk(int LV)
            {
                return Ability(LV) == null ? 0 : (int)Ability( LV )[ 0 ];
            }

            public int ConfigTecDef( int LV )
            {
                return Ability( LV ) == null ? 0 : (int)Ability( LV )[ 1 ];
            }
            
            /// <summary>
            /// Returns false and logs when the level entry is missing or has fewer than three
            /// elements, because element 2 is needed. Otherwise it returns true when the player's
            /// level is at least that value.
            /// </summary>
            public bool PlayerLevelIsYet(int foundationsTecLV)
            {
                Json tecLvInfo = Ability(foundationsTecLV);
                if (tecLvInfo == null || tecLvInfo.Count < 3)
                {
                    DebugEx.Log("無法查詢科技院Json資料, tecID:" ,  Id, "  foundationsTecLV:", foundationsTecLV);
                    return false;
                }

                return PBDatas.UserData.Level >= UnlockPlayerLevel(foundationsTecLV);
            }
        }

        /// <summary>
        /// Unlock and evolution requirements; each row has two numbered evolution groups (type,
        /// items, quantity).
        /// </summary>
        public class ConditionTable : TableBase<ConditionTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }
                [JsonName(1)]
                public int UnlockType { get; set; }
                [JsonName(2)]
                public int UnlockItem { get; set; }
                [JsonName(3)]
                public int UnlockQuantity { get; set; }
                [JsonName(4)]
                public int EvolutionType1 { get; set; }
                [JsonName(5)]
                public int EvolutionItems1 { get; set; }
                [JsonName(6)]
                public int EvolutionQuantity1 { get; set; }
                [JsonName(7)]
                public int EvolutionType2 { get; set; }
                [JsonName(8)]
                public int EvolutionItems2 { get; set; }
                [JsonName(9)]
                public int EvolutionQuantity2 { get; set; }

                /// <summary>
                /// Returns [type, item, quantity] for one evolution group.
                /// </summary>
                public List<int> GetEvolutionSet(int index)
                {
                    List<int> set = new List<int>();
                    set.Add(GetEvolutionType(index));
                    set.Add(GetEvolutionItem(index));
                    set.Add(GetEvolutionQuantity(index));
                    return set;
                }

                /// <summary>
                /// Builds keys such as "evolution_type_1"; a missing value gives -1 here, while
                /// item and quantity give 0.
                /// </summary>
                public int GetEvolutionType(int index)
                {
                    object value = this["evolution_type_" + index];
                    if (value == null)
                        return -1;

                    return (int)value;
                }

                public int GetEvolutionItem(int index)
                {
                    object value = this["evolution_items_" + index];
                    if (value == null)
                        return 0;

                    return (int)value;
                }

                public int GetEvolutionQuantity(int index)
                {
                    object value = this["evolution_quantity_" + index];
                    if (value == null)
                        return 0;

                    return (int)value;
                }
            }
        }

        /// <summary>
        /// Nested string rows for the technology table; this type is separate from the top-level
        /// StringTable.
        /// </summary>
        public class StringTable : TableBase<StringTable.Row>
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
