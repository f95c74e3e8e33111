/*
 * Defines the battle configuration tables: row classes whose properties are filled from serialized
 * columns tagged with JsonName numbers, plus helper methods that read those rows. BattleTable and
 * BattleValueTable are the two root tables. Each one exposes its sub tables through properties
 * that fetch the table from TableManager by a string key on first use and then cache it. Row
 * helpers turn a 1-based slot number into one of a row's numbered columns, and throw
 * NotSupportedException for any slot that has no column. BattleValueTable stores plain Id/Value
 * pairs grouped in numeric blocks, and its helpers build row ids from those blocks. MonsterTable's
 * stat helpers call back into PBSettingsV3.BattleValue and PBSettingsV3.Fixed, and FloorTable's
 * text properties read PBSettingsV3.Battle.StringFloor, so those tables must be loaded before the
 * helpers run.
 */
using System;
using Engine.TableV3;



namespace Common.Settings.TablesV3
{
    // TABLE SETTINGS
    //===========================[ BattleTable ]===========================//
    public class BattleTable : TableBase<BattleTable.Row>
    {
        /// <summary>
        /// The JsonName numbers run 0 to 11 in property order. Changing a number changes which
        /// serialized column fills which property. StepNum is stored apart from Step1 to Step8, and
        /// nothing in this row reads the Step columns by number.
        /// </summary>
        public class Row : TableRowBase
        {
            /// <summary>
            /// Id overrides the base row's Id, and it is the key that the table indexer (this[id])
            /// looks rows up by.
            /// </summary>
            [JsonName(0)]
            public override int Id { get; set; }
            [JsonName(1)]
            public int StepNum { get; set; }
            [JsonName(2)]
            public int Step1 { get; set; }
            [JsonName(3)]
            public int Step2 { get; set; }
            [JsonName(4)]
            public int Step3 { get; set; }
            [JsonName(5)]
            public int Step4 { get; set; }
            [JsonName(6)]
            public int Step5 { get; set; }
            [JsonName(7)]
            public int Step6 { get; set; }
            [JsonName(8)]
            public int Step7 { get; set; }
            [JsonName(9)]
            public int Step8 { get; set; }
            /// <summary>
            /// Story is held as a Json value rather than an int, so its contents are left for the
            /// code that reads it to interpret.
            /// </summary>
            [JsonName(10)]
            public Json Story { get; set; }
            [JsonName(11)]
            public int BossTalk { get; set; }
        }


        //===========================[ BattleTable_StepTable ]===========================//
        public class StepTable : TableBase<StepTable.Row>
        {
            /// <summary>
            /// Three monster slots, each made of eight columns in the same order: Location, Size,
            /// Type, Monster, G, Lv, B, Hp. They sit at JsonName 4–11, 12–19 and 20–27. Events and
            /// the round-start skill follow at 28–31. MonsterNum and EventQuantity are plain
            /// counts, and the slot helpers below never compare against them.
            /// </summary>
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }
                /// <summary>
                /// MapMove is kept as raw Json, like BattleTable.Row.Story.
                /// </summary>
                [JsonName(1)]
                public Json MapMove { get; set; }
                [JsonName(2)]
                public int PreparationTime { get; set; }
                [JsonName(3)]
                public int MonsterNum { get; set; }
                [JsonName(4)]
                public int Location1 { get; set; }
                [JsonName(5)]
                public int Size1 { get; set; }
                [JsonName(6)]
                public int Type1 { get; set; }
                [JsonName(7)]
                public int Monster1 { get; set; }
                [JsonName(8)]
                public int G1 { get; set; }
                [JsonName(9)]
                public int Lv1 { get; set; }
                [JsonName(10)]
                public int B1 { get; set; }
                [JsonName(11)]
                public int Hp1 { get; set; }
                [JsonName(12)]
                public int Location2 { get; set; }
                [JsonName(13)]
                public int Size2 { get; set; }
                [JsonName(14)]
                public int Type2 { get; set; }
                [JsonName(15)]
                public int Monster2 { get; set; }
                [JsonName(16)]
                public int G2 { get; set; }
                [JsonName(17)]
                public int Lv2 { get; set; }
                [JsonName(18)]
                public int B2 { get; set; }
                [JsonName(19)]
                public int Hp2 { get; set; }
                [JsonName(20)]
                public int Location3 { get; set; }
                [JsonName(21)]
                public int Size3 { get; set; }
                [JsonName(22)]
                public int Type3 { get; set; }
                [JsonName(23)]
                public int Monster3 { get; set; }
                [JsonName(24)]
                public int G3 { get; set; }
                [JsonName(25)]
                public int Lv3 { get; set; }
                [JsonName(26)]
                public int B3 { get; set; }
                [JsonName(27)]
                public int Hp3 { get; set; }
                [JsonName(28)]
                public int EventQuantity { get; set; }
                [JsonName(29)]
                public int EventId1 { get; set; }
                [JsonName(30)]
                public int EventId2 { get; set; }
                [JsonName(31)]
                public int RoundStartSkill { get; set; }


                /// <summary>
                /// Slot numbers are 1-based: MonsterLocation(2) returns Location2. Slot 0 or 4
                /// throws NotSupportedException with the bad number in the message. Type and
                /// Monster have no helper, so callers read those properties directly.
                /// </summary>
                public int MonsterLocation(int index)
                {
                    switch (index)
                    {
                        case 1: return Location1;
                        case 2: return Location2;
                        case 3: return Location3;

                        default:
                            throw new NotSupportedException("取得錯誤怪物位置 : " + index);
                    }
                }
                /// <summary>
                /// Same 1–3 slot mapping as MonsterLocation, over the Size columns.
                /// </summary>
                public int MonsterSize(int index)
                {
                    switch (index)
                    {
                        case 1: return Size1;
                        case 2: return Size2;
                        case 3: return Size3;

                        default:
                            throw new NotSupportedException("取得錯誤怪物寬度 : " + index);
                    }
                }
                /// <summary>
                /// Same 1–3 slot mapping, over the G columns.
                /// </summary>
                public int MonsterGLevel(int index)
                {
                    switch (index)
                    {
                        case 1: return G1;
                        case 2: return G2;
                        case 3: return G3;

                        default:
                            throw new NotSupportedException("取得錯誤怪物G等 : " + index);
                    }
                }
                /// <summary>
                /// Same 1–3 slot mapping, over the Lv columns.
                /// </summary>
                public int MonsterLevel(int index)
                {
                    switch (index)
                    {
                        case 1: return Lv1;
                        case 2: return Lv2;
                        case 3: return Lv3;

                        default:
                            throw new NotSupportedException("取得錯誤怪物等級 : " + index);
                    }
                }
                /// <summary>
                /// Same 1–3 slot mapping, over the B columns.
                /// </summary>
                public int MonsterBreak(int index)
                {
                    switch (index)
                    {
                        case 1: return B1;
                        case 2: return B2;
                        case 3: return B3;

                        default:
                            throw new NotSupportedException("取得錯誤怪物突破 : " + index);
                    }
                }
                /// <summary>
                /// Same 1–3 slot mapping, over the Hp columns.
                /// </summary>
                public int MonsterHp(int index)
                {
                    switch (index)
                    {
                        case 1: return Hp1;
                        case 2: return Hp2;
                        case 3: return Hp3;

                        default:
                            throw new NotSupportedException("取得錯誤怪物HP增加 : " + index);
                    }
                }
                /// <summary>
                /// There are only two event columns, so only 1 and 2 are accepted and 3 throws even
                /// though monster slots go up to 3.
                /// </summary>
                public int GetEvent(int index)
                {
                    switch (index)
                    {
                        case 1: return EventId1;
                        case 2: return EventId2;
                        
                        default:
                            throw new NotSupportedException("取得錯誤關卡事件id : " + index);
                    }
                }
            }
        }


        //===========================[ BattleTable_MonsterFormTable ]===========================//
        public class MonsterFormTable : TableBase<MonsterFormTable.Row>
        {
            /// <summary>
            /// Twenty item columns at JsonName 1–20. There is no helper that reads them by number,
            /// so callers pick Items1 to Items20 by name.
            /// </summary>
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }
                [JsonName(1)]
                public int Items1 { get; set; }
                [JsonName(2)]
                public int Items2 { get; set; }
                [JsonName(3)]
                public int Items3 { get; set; }
                [JsonName(4)]
                public int Items4 { get; set; }
                [JsonName(5)]
                public int Items5 { get; set; }
                [JsonName(6)]
                public int Items6 { get; set; }
                [JsonName(7)]
                public int Items7 { get; set; }
                [JsonName(8)]
                public int Items8 { get; set; }
                [JsonName(9)]
                public int Items9 { get; set; }
                [JsonName(10)]
                public int Items10 { get; set; }
                [JsonName(11)]
                public int Items11 { get; set; }
                [JsonName(12)]
                public int Items12 { get; set; }
                [JsonName(13)]
                public int Items13 { get; set; }
                [JsonName(14)]
                public int Items14 { get; set; }
                [JsonName(15)]
                public int Items15 { get; set; }
                [JsonName(16)]
                public int Items16 { get; set; }
                [JsonName(17)]
                public int Items17 { get; set; }
                [JsonName(18)]
                public int Items18 { get; set; }
                [JsonName(19)]
                public int Items19 { get; set; }
                [JsonName(20)]
                public int Items20 { get; set; }

                
            }
        }


        //===========================[ BattleTable_MonsterTable ]===========================//
        public class MonsterTable : TableBase<MonsterTable.Row>
        {
            /// <summary>
            /// The Max* counts are stored next to fixed slot columns: two open skills, three
            /// defense abilities and two defense skills. The slot helpers below accept the full
            /// slot range whatever the counts say.
            /// </summary>
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }
                [JsonName(1)]
                public int Kind { get; set; }
                [JsonName(2)]
                public int KindRefId { get; set; }
                [JsonName(3)]
                public bool IsBoss { get; set; }
                [JsonName(4)]
                public int ActiveMode { get; set; }
                [JsonName(5)]
                public int MaxOpenSkill { get; set; }
                [JsonName(6)]
                public int OpenSkill1 { get; set; }
                [JsonName(7)]
                public int OpenSkill2 { get; set; }
                [JsonName(8)]
                public int DefNormalAttackId { get; set; }
                [JsonName(9)]
                public int MaxDefAbility { get; set; }
                [JsonName(10)]
                public int DAId1 { get; set; }
                [JsonName(11)]
                public int DAId2 { get; set; }
                [JsonName(12)]
                public int DAId3 { get; set; }
                [JsonName(13)]
                public int MaxDefSkill { get; set; }
                [JsonName(14)]
                public int DSId1 { get; set; }
                [JsonName(15)]
                public int DSId2 { get; set; }


                /// <summary>
                /// Accepts 1 to 3, for example 3 returns DAId3. Any other number throws, and
                /// MaxDefAbility is not consulted.
                /// </summary>
                public int DefAbilityId(int index)
                {
                    switch (index)
                    {
                        case 1: return DAId1;
                        case 2: return DAId2;
                        case 3: return DAId3;

                        default:
                            throw new NotSupportedException("取得錯誤防禦特性編號 : " + index);
                    }
                }

                /// <summary>
                /// Only slots 1 and 2 exist, and MaxOpenSkill is not consulted.
                /// </summary>
                public int OpenSkillId(int index)
                {
                    switch (index)
                    {
                        case 1: return OpenSkill1;
                        case 2: return OpenSkill2;
                        default:
                            throw new NotSupportedException("取得未定義開門技能編號: " + index);
                    }
                }

                /// <summary>
                /// Only slots 1 and 2 exist, and MaxDefSkill is not consulted.
                /// </summary>
                public int DefSkillId(int index)
                {
                    switch (index)
                    {
                        case 1: return DSId1;
                        case 2: return DSId2;
                        default:
                            throw new NotSupportedException("取得未定義防禦技能編號: " + index);
                    }
                }

                /// <summary>
                /// 計算出等級或是突破所給出的HP
                /// </summary>
                public int GetBasicHpWithoutBuff(int level, int born, int breakNum, int hp, float hpUpRate)
                {
                    // The break bonus comes from BattleValueTable.GetMonsterBreakUpRate, which
                    // multiplies breakNum by the Value in BattleValue row 64. All other inputs are
                    // parameters; none of this row's own columns is used.
                    var breakRate = PBSettingsV3.BattleValue.GetMonsterBreakUpRate(breakNum);
                    // The arguments go to Fixed.GetBasicHpV1 in the order level, born, hp,
                    // hpUpRate, a literal 0, breakRate. The attack and defense helpers below
                    // follow the same order.
                    return PBSettingsV3.Fixed.GetBasicHpV1(level, born, hp, hpUpRate, 0, breakRate);
                }

                /// <summary>
                /// 計算出等級或是突破所給出的攻擊力
                /// </summary>
                public int GetBasicAtkWithoutBuff(int level, int born, int breakNum, int atk, float atkUpRate)
                {
                    // Same break-rate lookup as the HP helper. Only the base stat and its growth
                    // rate differ.
                    var breakRate = PBSettingsV3.BattleValue.GetMonsterBreakUpRate(breakNum);
                    // The argument order matches GetBasicHpWithoutBuff, with GetBasicAtkV1 as the
                    // formula.
                    return PBSettingsV3.Fixed.GetBasicAtkV1(level, born, atk, atkUpRate, 0, breakRate);
                }

                /// <summary>
                /// 計算出等級或是突破所給出的防禦力
                /// </summary>
                public int GetBasicDefWithoutBuff(int level, int born, int breakNum, int def, float defUpRate)
                {
                    // Same break-rate lookup, used for defense.
                    var breakRate = PBSettingsV3.BattleValue.GetMonsterBreakUpRate(breakNum);
                    // The argument order matches the HP and attack helpers, with GetBasicDefV1 as
                    // the formula.
                    return PBSettingsV3.Fixed.GetBasicDefV1(level, born, def, defUpRate, 0, breakRate);
                }
            }
        }


        //===========================[ BattleTable_MapEventTable ]===========================//
        public class MapEventTable : TableBase<MapEventTable.Row>
        {
            /// <summary>
            /// Every column is a plain int code or parameter. This row holds no logic, so the
            /// meaning of Timing, Condition, Prop and Action values is decided wherever they are
            /// read.
            /// </summary>
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }
                [JsonName(1)]
                public int Timing { get; set; }
                [JsonName(2)]
                public int Condition { get; set; }
                [JsonName(3)]
                public int CondParam1 { get; set; }
                [JsonName(4)]
                public int Prop { get; set; }
                [JsonName(5)]
                public int PropParam1 { get; set; }
                [JsonName(6)]
                public int Action { get; set; }
                [JsonName(7)]
                public int ActParam1 { get; set; }
                [JsonName(8)]
                public int ActParam2 { get; set; }
                [JsonName(9)]
                public int ActParam3 { get; set; }
                [JsonName(10)]
                public int ActParam4 { get; set; }
                [JsonName(11)]
                public int ActParam5 { get; set; }
                [JsonName(12)]
                public int ActParam6 { get; set; }
            }
        }


        //===========================[ BattleTable_FloorTable ]===========================//
        public class FloorTable : TableBase<FloorTable.Row>
        {
            /// <summary>
            /// NameId links this floor to a StringFloorTable row, and Name and Msg are read through
            /// that link. PassiveNum is stored apart from the two passive columns.
            /// </summary>
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }
                [JsonName(1)]
                public int NameId { get; set; }
                /// <summary>
                /// JsonIgnore keeps Name out of deserialization, so it is computed on every read.
                /// It looks up StringFloor[NameId] and returns null when no string row has that id.
                /// </summary>
                [JsonIgnore]
                public string Name { get { return PBSettingsV3.Battle.StringFloor[NameId] != null ? PBSettingsV3.Battle.StringFloor[NameId].Name : null; } }
                [JsonName(2)]
                public bool Put { get; set; }
                [JsonName(3)]
                public int PassiveNum { get; set; }
                [JsonName(4)]
                public int PassiveId1 { get; set; }
                [JsonName(5)]
                public int PassiveId2 { get; set; }
                [JsonName(6)]
                public int TypeId { get; set; }
                [JsonName(7)]
                public int Param1 { get; set; }
                [JsonName(8)]
                public int Param2 { get; set; }
                [JsonName(9)]
                public int Timing { get; set; }
                [JsonName(10)]
                public string PicIndex { get; set; }
                [JsonName(11)]
                public int PicVer { get; set; }

                /// <summary>
                /// Reads the same StringFloor row as Name but returns its Msg, and also gives null
                /// when the row is missing.
                /// </summary>
                public string Msg { get { return PBSettingsV3.Battle.StringFloor[NameId] != null ? PBSettingsV3.Battle.StringFloor[NameId].Msg : null; } }

                /// <summary>
                /// Returns PassiveId1 or PassiveId2 for 1 or 2. Anything else throws, and
                /// PassiveNum is not checked.
                /// </summary>
                public int GetActive(int index)
                {
                    switch (index)
                    {
                        case 1: return PassiveId1;
                        case 2: return PassiveId2;


                        default:
                            throw new NotSupportedException("取得錯誤擴充被動技id : " + index);
                    }
                }
            }
        }


        //===========================[ BattleTable_StringFloorTable ]===========================//
        public class StringFloorTable : TableBase<StringFloorTable.Row>
        {
            /// <summary>
            /// The string rows are keyed by Id. FloorTable rows point at them through NameId.
            /// </summary>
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


        // sub table define
        private StepTable _step;
        /// <summary>
        /// Lazy cache: the first read fetches the "#battle#step" table from TableManager, casts it
        /// and stores it in _step, and later reads return the stored table. If GetTable returns
        /// null, nothing is stored and the next read asks again. The other sub table properties
        /// below work the same way with their own keys.
        /// </summary>
        public StepTable Step
        {
            get { return _step ?? (_step = (StepTable)TableManager.GetTable("#battle#step")); }
        }
        private MonsterFormTable _monsterForm;
        public MonsterFormTable MonsterForm
        {
            get { return _monsterForm ?? (_monsterForm = (MonsterFormTable)TableManager.GetTable("#battle#monster_form")); }
        }
        private MonsterTable _monster;
        public MonsterTable Monster
        {
            get { return _monster ?? (_monster = (MonsterTable)TableManager.GetTable("#battle#monster")); }
        }
        private MapEventTable _mapEvent;
        public MapEventTable MapEvent
        {
            get { return _mapEvent ?? (_mapEvent = (MapEventTable)TableManager.GetTable("#battle#map_event")); }
        }
        private FloorTable _floor;
        public FloorTable Floor
        {
            get { return _floor ?? (_floor = (FloorTable)TableManager.GetTable("#battle#floor")); }
        }
        private StringFloorTable _stringFloor;
        public StringFloorTable StringFloor
        {
            get { return _stringFloor ?? (_stringFloor = (StringFloorTable)TableManager.GetTable("#battle#string_floor")); }
        }

    }
    //==================================================[ BattleValueTable ]==================================================//
    public class BattleValueTable : TableBase< BattleValueTable.Row >
    {
        /// <summary>
        /// A single Id/Value pair of ints. The helper methods at the end of BattleValueTable treat
        /// the table as a lookup keyed by numeric blocks such as 200+, 500+ and 1000+.
        /// </summary>
        public class Row : TableRowBase
        {
            [JsonName(0)]
            public override int Id { get; set; }
            [JsonName(1)]
            public int Value { get; set; }
        }



        //===========================[ BattleValueTable_ComboTable ]===========================//
        public class ComboTable : TableBase<ComboTable.Row>
        {
            /// <summary>
            /// A combo row is keyed by combo count. UpPercent is read through ComboTable.UpPercent,
            /// which falls back to row 999.
            /// </summary>
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }
                [JsonName(1)]
                public int UpPercent { get; set; }
                [JsonName(2)]
                public int ComboTextId { get; set; }
            }

            /// <summary>
            /// A combo count is an overflow when no row has that Id. A warning is logged every time
            /// this happens, including each call made through UpPercent.
            /// </summary>
            public bool IsOverflow(int comboNum)
            {
                if (this[comboNum] == null)
                {
                    DebugEx.LogWarning("超過定義的Combo數:" , comboNum);
                    return true;
                }
                return false;
            }

            public int UpPercent(int comboNum)
            {
                // A missing combo reads row 999 instead. For example, with no row 50,
                // UpPercent(50) returns row 999's UpPercent, so row 999 has to exist for overflow
                // counts to work.
                return IsOverflow(comboNum) ? this[999].UpPercent : this[comboNum].UpPercent;
            }
        }


        //===========================[ BattleValueTable_LineGridTable ]===========================//
        public class LineGridTable : TableBase<LineGridTable.Row>
        {
            /// <summary>
            /// Holds the percent bonus for lines of 5, 6 and 7 grids, one column each.
            /// </summary>
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }
                [JsonName(1)]
                public int Grid5 { get; set; }
                [JsonName(2)]
                public int Grid6 { get; set; }
                [JsonName(3)]
                public int Grid7 { get; set; }

                /// <summary>
                /// The argument is the grid count itself, not a 1-based slot: 5 returns Grid5. Any
                /// count other than 5, 6 or 7 throws.
                /// </summary>
                public int GetUpPercent(int grid)
                {
                    switch (grid)
                    {
                        case 5: return Grid5;
                        case 6: return Grid6;
                        case 7: return Grid7;
                        default:
                            throw new NotSupportedException("取得錯誤取得五六七連線的增加 % 數: " + grid);
                    }
                }
            }
        }


        //===========================[ BattleValueTable_EffectHurtTable ]===========================//
        public class EffectHurtTable : TableBase<EffectHurtTable.Row>
        {
            /// <summary>
            /// Row Id 0 is a special case in GetKind, which picks its kind at run time. All other
            /// rows cast their stored Kind.
            /// </summary>
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }
                [JsonName(1)]
                public int Kind { get; set; }
                [JsonName(2)]
                public int Attribute { get; set; }

                /// <summary>
                /// For Id 0, a non-null array whose Count is greater than BattleValue row 21's
                /// Value gives NormalBig, and a Count equal or below gives NormalSmall. With a
                /// threshold of 3, Count 4 gives NormalBig and Count 3 gives NormalSmall. A null
                /// array gives NormalBig. For other ids, Kind is cast to EffectHurtKind without a
                /// range check.
                /// </summary>
                public EffectHurtKind GetKind(Battle.Data.BDArray array = null)
                {
                    if (Id == 0)
                    {
                        if (array != null)
                            if (array.Count > PBSettingsV3.BattleValue[21].Value)
                                return EffectHurtKind.NormalBig;
                            else
                                return EffectHurtKind.NormalSmall;
                        else
                            return EffectHurtKind.NormalBig;
                    }

                    return (EffectHurtKind)Kind;
                }

                /// <summary>
                /// The hurt kind from GetKind is mapped to a trail. NormalSmall maps to NormalSmall
                /// and Beam to Beam. NormalBig, MultiBoom, SingleBoom and any other kind map to
                /// NormalBig.
                /// </summary>
                public EffectTrailKind GetTrailKind(Battle.Data.BDArray array = null)
                {
                    var hurtKind = GetKind(array);
                    switch (hurtKind)
                    {
                        case EffectHurtKind.NormalSmall:
                            return EffectTrailKind.NormalSmall;
                        case EffectHurtKind.NormalBig:
                        case EffectHurtKind.MultiBoom:
                        case EffectHurtKind.SingleBoom:
                            return EffectTrailKind.NormalBig;
                        case EffectHurtKind.Beam:
                            return EffectTrailKind.Beam;
                        default:
                            return EffectTrailKind.NormalBig;
                    }
                }

                /// <summary>
                /// A positive Attribute is cast straight to PlayerAttribute. Zero always gives Blue
                /// and ignores the argument. A negative Attribute returns defaultAttribute only
                /// when it is Blue, Red, Green or Yellow, so -1 with default Red gives Red, and any
                /// other default falls back to Blue.
                /// </summary>
                public PlayerAttribute GetAttribute(PlayerAttribute defaultAttribute = PlayerAttribute.Blue)
                {
                    if (Attribute > 0)
                    {
                        return (PlayerAttribute)Attribute;
                    }

                    if (Attribute == 0)
                    {
                        return PlayerAttribute.Blue;
                    }
                    else
                    {
                        switch (defaultAttribute)
                        {
                            case PlayerAttribute.Blue:
                            case PlayerAttribute.Red:
                            case PlayerAttribute.Green:
                            case PlayerAttribute.Yellow:
                                return defaultAttribute;
                            default:
                                return PlayerAttribute.Blue;

                        }
                    }


                }
            }
        }


        //===========================[ BattleValueTable_EffectComboTable ]===========================//
        public class EffectComboTable : TableBase<EffectComboTable.Row>
        {
            /// <summary>
            /// A row is keyed by a bucket of 25 hits, and the bucket is computed in Get.
            /// </summary>
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }
                [JsonName(1)]
                public int EffectId { get; set; }
            }

            /// <summary>
            /// Integer division puts hits into buckets of 25: hits 0–24 read row 0 and hit 60 reads
            /// row 2. A negative hit such as -1 also truncates to row 0. When a bucket has no row,
            /// the method returns 8.
            /// </summary>
            public int Get(int hit)
            {
                var tmp = hit / 25;
                if (this[tmp] == null)
                    return 8;
                else
                    return this[tmp].EffectId;
            }
        }


        //===========================[ BattleValueTable_MonsterModeTable ]===========================//
        public class MonsterModeTable : TableBase<MonsterModeTable.Row>
        {
            /// <summary>
            /// Up to three custom action/cooldown pairs and two cycle pairs. CustomNum and CycleNum
            /// are stored apart, and the helpers below do not check them.
            /// </summary>
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }
                [JsonName(1)]
                public int CustomNum { get; set; }
                [JsonName(2)]
                public int CustomActive1 { get; set; }
                [JsonName(3)]
                public int CustomCd1 { get; set; }
                [JsonName(4)]
                public int CustomActive2 { get; set; }
                [JsonName(5)]
                public int CustomCd2 { get; set; }
                [JsonName(6)]
                public int CustomActive3 { get; set; }
                [JsonName(7)]
                public int CustomCd3 { get; set; }
                [JsonName(8)]
                public int CycleNum { get; set; }
                [JsonName(9)]
                public int CycleActive1 { get; set; }
                [JsonName(10)]
                public int CycleCd1 { get; set; }
                [JsonName(11)]
                public int CycleActive2 { get; set; }
                [JsonName(12)]
                public int CycleCd2 { get; set; }


                /// <summary>
                /// Accepts 1 to 3 and returns the matching CustomActive column. Any other number
                /// throws.
                /// </summary>
                public int GetCustomActive(int num)
                {
                    switch (num)
                    {
                        case 1: return CustomActive1;
                        case 2: return CustomActive2;
                        case 3: return CustomActive3;
                        default:
                            throw new NotSupportedException("取得未定義的怪物客製行動編號: " + num);
                    }
                }

                /// <summary>
                /// Accepts 1 to 3 and returns the matching CustomCd column, paired by number with
                /// GetCustomActive.
                /// </summary>
                public int GetCustomCd(int num)
                {
                    switch (num)
                    {
                        case 1: return CustomCd1;
                        case 2: return CustomCd2;
                        case 3: return CustomCd3;
                        default:
                            throw new NotSupportedException("取得未定義的怪物客製CD編號: " + num);
                    }
                }

                /// <summary>
                /// Only two cycle slots exist, so 3 throws here even though custom slots accept it.
                /// </summary>
                public int GetCycleActive(int num)
                {
                    switch (num)
                    {
                        case 1: return CycleActive1;
                        case 2: return CycleActive2;
                        default:
                            throw new NotSupportedException("取得未定義的怪物循環行動編號: " + num);
                    }
                }

                /// <summary>
                /// Accepts 1 or 2 and returns the matching CycleCd column, paired with
                /// GetCycleActive.
                /// </summary>
                public int GetCycleCd(int num)
                {
                    switch (num)
                    {
                        case 1: return CycleCd1;
                        case 2: return CycleCd2;
                        default:
                            throw new NotSupportedException("取得未定義的怪物循環CD編號: " + num);
                    }
                }
            }
        }


        // sub table define
        private ComboTable _combo;
        /// <summary>
        /// Cached the same way as BattleTable's sub tables, under "#battle_value#" keys.
        /// </summary>
        public ComboTable Combo
        {
            get { return _combo ?? (_combo = (ComboTable)TableManager.GetTable("#battle_value#combo")); }
        }
        private LineGridTable _lineGrid;
        public LineGridTable LineGrid
        {
            get { return _lineGrid ?? (_lineGrid = (LineGridTable)TableManager.GetTable("#battle_value#line_grid")); }
        }
        private EffectHurtTable _effectHurt;
        public EffectHurtTable EffectHurt
        {
            get { return _effectHurt ?? (_effectHurt = (EffectHurtTable)TableManager.GetTable("#battle_value#effect_hurt")); }
        }
        private EffectComboTable _effectCombo;
        public EffectComboTable EffectCombo
        {
            get { return _effectCombo ?? (_effectCombo = (EffectComboTable)TableManager.GetTable("#battle_value#effect_combo")); }
        }
        private MonsterModeTable _monsterMode;
        public MonsterModeTable MonsterMode
        {
            get { return _monsterMode ?? (_monsterMode = (MonsterModeTable)TableManager.GetTable("#battle_value#monster_mode")); }
        }


        /// <summary>
        /// Reads row 200 + comboNum, e.g. combo 5 reads row 205. A missing row gives 1f. Otherwise
        /// the result is 1 plus the percent Value converted to a rate, so Value 0 also gives 1f.
        /// </summary>
        public float ComboRate(int comboNum)
        {
            var index = 200 + comboNum;
            if (this[index] == null)
                return 1f;
            else
                return 1 + this[index].Value.ExPercentToRate();
        }

        /// <summary>
        /// Good returns row 103's Value and Bad returns row 104's, as raw percent ints with no rate
        /// conversion. Normal and any other RelationType return 0.
        /// </summary>
        public int AttributeUpRate(Battle.Data.RelationType type)
        {
            switch (type)
            {
                case Battle.Data.RelationType.Good:
                    return this[103].Value;
                case Battle.Data.RelationType.Normal:
                    return 0;
                case Battle.Data.RelationType.Bad:
                    return this[104].Value;
            }
            return 0;
        }

        /// <summary>
        /// Reads row 700 plus the enum's int value, so value 3 reads row 703. There is no null
        /// check, so the row must exist.
        /// </summary>
        public int GetInitAbilityRate(PlayerAbilityRate abilityRate)
        {
            return this[700 + (int)abilityRate].Value;
        }

        /// <summary>
        /// Clamps num between row 500+ability (max) and row 600+ability (min). A bound of -1
        /// switches that side off: with max 100 and min -1, 150 becomes 100 and -20 stays -20. The
        /// max check runs first, so if min is above max, a num above max returns max.
        /// </summary>
        public int CheckAbilityRange(int num, PlayerAbility ability)
        {
            var max = this[500 + (int)ability].Value;
            var min = this[600 + (int)ability].Value;

            if (max != -1 && num > max)
            {
                return max;
            }
            if (min != -1 && num < min)
            {
                return min;
            }

            return num;
        }

        /// <summary>
        /// Same clamping as CheckAbilityRange, but with rows 800+ (max) and 900+ (min) indexed by
        /// PlayerAbilityRate. Here too -1 disables a bound.
        /// </summary>
        public int CheckAbilityRateRange(int rate, PlayerAbilityRate abilityRate)
        {
            var max = this[800 + (int)abilityRate].Value;
            var min = this[900 + (int)abilityRate].Value;

            if (max != -1 && rate > max)
            {
                return max;
            }
            if (min != -1 && rate < min)
            {
                return min;
            }

            return rate;
        }

        /// <summary>
        /// The percent grows linearly with break count. If row 64's Value is 10, breakNum 3 gives
        /// 30 before conversion to a rate. MonsterTable's GetBasic*WithoutBuff helpers rely on
        /// this.
        /// </summary>
        public float GetMonsterBreakUpRate(int breakNum)
        {
            return (breakNum * this[64].Value).ExPercentToRate();
        }

        /// <summary>
        /// Scans steps from 10 down to 1 and returns the first step whose threshold in row
        /// 1000+step is at or below round. Rounds below every threshold give 0. Rows 1001 to 1010
        /// are read without a null check, so all ten must exist. Because the highest matching step
        /// wins, the thresholds should rise with the step for the step to grow as rounds pass.
        /// </summary>
        public int GetExHurtStep(int round)
        {
            for (int i = 10; i >= 1; i--)
            {
                if (round >= this[1000 + i].Value)
                {
                    return i;
                }
            }
            return 0;
        }

        /// <summary>
        /// Reads the same row 1000+step threshold that GetExHurtStep compares against, and returns
        /// 0 when the row is missing.
        /// </summary>
        public int GetExHurtRound(int step)
        {
            var index = 1000 + step;
            return this[index] != null ? this[index].Value : 0;
        }

        /// <summary>
        /// The self value for a step sits in row 1020+step, so step 10 reads row 1030. A missing
        /// row gives 0.
        /// </summary>
        public int GetSelfExHurt(int step)
        {
            var index = 1020 + step;
            return this[index] != null ? this[index].Value : 0;
        }

        /// <summary>
        /// The monster value for a step sits in row 1050+step, so step 10 reads row 1060. A missing
        /// row gives 0.
        /// </summary>
        public int GetMonsterExHurt(int step)
        {
            var index = 1050 + step;
            return this[index] != null ? this[index].Value : 0;
        }

    }
}
