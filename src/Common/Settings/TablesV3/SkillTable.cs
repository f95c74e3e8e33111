/*
 * Groups thirteen skill data tables behind one object: attack, defense, buffer, passive, open and
 * active rows, plus the string tables that hold their display text. Each sub-table is fetched from
 * TableManager by a string key on first access and then cached in a private field. Rows with a
 * NameId get their text by going through PBSettingsV3.Skill to the matching string table, so that
 * global must expose a loaded SkillTable before Name, Kind or Description are read. The action
 * rows expand their numbered Type/Id columns into SkillDataStruct lists through GetStructs. The
 * container's own ITable members hold no rows.
 */
using System;
using System.Collections.Generic;
using Battle;
using Battle.Data;
using Engine.TableV3;
// ReSharper disable InconsistentNaming

//職業是1~5  1 勇者、 2 戰士、 3 弓箭手、 4 法師 、5 牧師
namespace Common.Settings.TablesV3
{
    /// <summary>
    /// Holds no rows of its own; all real data access goes through the typed sub-table properties
    /// below.
    /// </summary>
    public class SkillTable : ITable
    {
        /// <summary>
        /// Every id yields the shared NullableRow.Instance, so a lookup through the ITable
        /// interface never reaches a skill row.
        /// </summary>
        ITableRow ITable.this[int id]
        {
            get { return NullableRow.Instance; }
        }

        /// <summary>
        /// Any call throws NotSupportedException; rows live only in the sub-tables.
        /// </summary>
        void ITable.AddRow(object row)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Throws for every id instead of answering false, so callers must not probe this container
        /// for rows.
        /// </summary>
        bool ITable.ContainsRow(int id)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Null until AtkA is first read.
        /// </summary>
        private AtkATable _atkA;
        /// <summary>
        /// The ?? keeps the first non-null result of TableManager.GetTable, so later reads skip the
        /// lookup. If GetTable returns null, the field stays null and the next read asks again. If
        /// it returns a table of another type, the explicit cast throws InvalidCastException. Every
        /// property below follows the same pattern with its own key.
        /// </summary>
        public AtkATable AtkA { get { return _atkA ?? (_atkA = (AtkATable)TableManager.GetTable("#skill#atk_a")); } }

        private StringAtkATable _stringAtkA;
        /// <summary>
        /// Text rows (Name, Kind, Msg) that AtkATable rows reach through their NameId.
        /// </summary>
        public StringAtkATable StringAtkA { get { return _stringAtkA ?? (_stringAtkA = (StringAtkATable)TableManager.GetTable("#skill#string_atk_a")); } }

        private AtkSTable _atkS;
        /// <summary>
        /// Rows with selection columns ahead of their two action slots.
        /// </summary>
        public AtkSTable AtkS { get { return _atkS ?? (_atkS = (AtkSTable)TableManager.GetTable("#skill#atk_s")); } }

        private StringAtkSTable _stringAtkS;
        /// <summary>
        /// Text for AtkSTable rows: Name and Msg only.
        /// </summary>
        public StringAtkSTable StringAtkS { get { return _stringAtkS ?? (_stringAtkS = (StringAtkSTable)TableManager.GetTable("#skill#string_atk_s")); } }

        private DefATable _defA;
        /// <summary>
        /// The only table here with four action slots.
        /// </summary>
        public DefATable DefA { get { return _defA ?? (_defA = (DefATable)TableManager.GetTable("#skill#def_a")); } }

        private StringDefATable _stringDefA;
        /// <summary>
        /// Text for DefATable rows.
        /// </summary>
        public StringDefATable StringDefA { get { return _stringDefA ?? (_stringDefA = (StringDefATable)TableManager.GetTable("#skill#string_def_a")); } }

        private DefSTable _defS;
        /// <summary>
        /// Two-slot rows with the same shape as AtkATable.
        /// </summary>
        public DefSTable DefS { get { return _defS ?? (_defS = (DefSTable)TableManager.GetTable("#skill#def_s")); } }

        private StringDefSTable _stringDefS;
        /// <summary>
        /// Text for DefSTable rows.
        /// </summary>
        public StringDefSTable StringDefS { get { return _stringDefS ?? (_stringDefS = (StringDefSTable)TableManager.GetTable("#skill#string_def_s")); } }

        private BufferTable _buffer;
        /// <summary>
        /// Rows with no action slots; their effect data stays as plain integer columns.
        /// </summary>
        public BufferTable Buffer { get { return _buffer ?? (_buffer = (BufferTable)TableManager.GetTable("#skill#buffer")); } }

        private StringBufferTable _stringBuffer;
        /// <summary>
        /// Its single Msg column serves as the name of a BufferTable row.
        /// </summary>
        public StringBufferTable StringBuffer { get { return _stringBuffer ?? (_stringBuffer = (StringBufferTable)TableManager.GetTable("#skill#string_buffer")); } }

        private PassiveTable _passive;
        /// <summary>
        /// Lookup is cached the same way; these rows have no helper methods.
        /// </summary>
        public PassiveTable Passive { get { return _passive ?? (_passive = (PassiveTable)TableManager.GetTable("#skill#passive")); } }

        private OpenTable _open;
        /// <summary>
        /// Same loading rule as the other sub-tables.
        /// </summary>
        public OpenTable Open { get { return _open ?? (_open = (OpenTable)TableManager.GetTable("#skill#open")); } }

        private ActiveTable _active;
        /// <summary>
        /// The only sub-table whose rows expose GetExActive.
        /// </summary>
        public ActiveTable Active { get { return _active ?? (_active = (ActiveTable)TableManager.GetTable("#skill#active")); } }

        /// <summary>
        /// Gets職業技
        /// </summary>
        /// <param name="sep">The sep.</param>
        /// <returns>AtkATable.Row.</returns>
        public AtkATable.Row SepRow(PlayerSep1 sep)
        {
            // Stays 0 for any value outside the five listed cases, so an unknown job still looks
            // up row id 0 once the warning is logged.
            int id = 0;
            switch (sep)
            {
                case PlayerSep1.Fighter:
                case PlayerSep1.Guard:
                case PlayerSep1.Archer:
                case PlayerSep1.Master:
                case PlayerSep1.Pastor:
                    // The row id is the enum's own integer value. For example, PlayerSep1.Archer
                    // looks up the AtkA row whose Id equals (int)PlayerSep1.Archer.
                    id = (int)sep;
                    break;
                default:
                    // Logs but does not throw, so the method goes on to the lookup with id 0.
                    DebugEx.LogWarning(string.Format("未知職業{0}想要取得職業天賦", sep));
                    break;
            }
            // This may be the first read of AtkA and so trigger the table load. What comes back
            // for an absent id depends on the TableBase indexer.
            return AtkA[id];
        }

        /// <summary>
        /// Rows with two action slots; GetStructs uses the first Quantity of them.
        /// </summary>
        public class AtkATable : TableBase<AtkATable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }

                /// <summary>
                /// Key into StringAtkA; Name, Kind and Description all read the StringAtkA row with
                /// this id.
                /// </summary>
                [JsonName(1)]
                public int NameId { get; set; }
                /// <summary>
                /// 技能名稱
                /// </summary>
                [JsonIgnore]
                public string Name { get { return PBSettingsV3.Skill.StringAtkA[NameId] == null ? null : PBSettingsV3.Skill.StringAtkA[NameId].Name; } }

                /// <summary>
                /// Number of slots GetStructs reads. Zero or a negative value yields an empty list,
                /// and 3 or more makes ActionType throw.
                /// </summary>
                [JsonName(2)]
                public int Quantity { get; set; }

                /// <summary>
                /// Stored as a raw integer and cast to ActionType later; the cast does not check
                /// that the number is a defined member.
                /// </summary>
                [JsonName(3)]
                public int Type1 { get; set; }

                [JsonName(4)]
                public int Id1 { get; set; }

                [JsonName(5)]
                public int Type2 { get; set; }

                [JsonName(6)]
                public int Id2 { get; set; }

                /// <summary>
                /// Builds one SkillDataStruct per used slot, in slot order. For example, Quantity 2
                /// gives [(Type1 as ActionType, Id1), (Type2 as ActionType, Id2)]. Quantity 3
                /// throws NotSupportedException at slot 3 after two entries are built, and no list
                /// is returned.
                /// </summary>
                public List<SkillDataStruct> GetStructs()
                {
                    var ret = new List<SkillDataStruct>();
                    // The loop is 1-based so that i matches the numbering of Type1/Id1 and
                    // Type2/Id2.
                    for (int i = 1; i <= Quantity; i++)
                    {
                        ret.Add(new SkillDataStruct(ActionType(i), ActionId(i)));
                    }
                    return ret;
                }

                /// <summary>
                /// Maps a 1-based slot number to its Type column. Any other index, including 0,
                /// throws NotSupportedException with the index in the message.
                /// </summary>
                public ActionType ActionType(int index)
                {
                    switch (index)
                    {
                        case 1: return (ActionType)Type1;
                        case 2: return (ActionType)Type2;
                        default: throw new NotSupportedException("未定義的Atk A Type : " + index);
                    }
                }

                /// <summary>
                /// Uses the same slot numbering as ActionType but returns the Id column; the two
                /// switches must stay in step so that each struct pairs a slot's type with that
                /// slot's id.
                /// </summary>
                public int ActionId(int index)
                {
                    switch (index)
                    {
                        case 1: return Id1;
                        case 2: return Id2;
                        default: throw new NotSupportedException("未定義的Atk A Id : " + index);
                    }
                }

                /// <summary>
                /// Kind and Msg come from the same StringAtkA row that Name reads.
                /// </summary>
                public string Kind { get { return PBSettingsV3.Skill.StringAtkA[NameId].Kind; } }
                public string Description { get { return PBSettingsV3.Skill.StringAtkA[NameId].Msg; } }
            }
        }

        /// <summary>
        /// Display text for AtkATable rows, keyed by the NameId those rows store.
        /// </summary>
        public class StringAtkATable : TableBase<StringAtkATable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }
                [JsonName(1)]
                public string Name { get; set; }
                [JsonName(2)]
                public string Kind { get; set; }
                [JsonName(3)]
                public string Msg { get; set; }
            }
        }

        /// <summary>
        /// Same as AtkATable except that SelectTargetId and SelectNum come first, which moves the
        /// action columns to JSON indices 4 to 8.
        /// </summary>
        public class AtkSTable : TableBase<AtkSTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }

                //標題ID
                [JsonName(1)]
                public int NameId { get; set; }
                /// <summary>
                /// 技能名稱
                /// </summary>
                [JsonIgnore]
                public string Name { get { return PBSettingsV3.Skill.StringAtkS[NameId] == null ? null : PBSettingsV3.Skill.StringAtkS[NameId].Name; } }

                /// <summary>
                /// Together with SelectNum, this decides IsSelectMainSkill; a negative value turns
                /// that flag off.
                /// </summary>
                [JsonName(2)]
                public int SelectTargetId { get; set; }

                [JsonName(3)]
                public int SelectNum { get; set; }

                /// <summary>
                /// As in AtkATable, values above 2 make GetStructs throw at slot 3.
                /// </summary>
                [JsonName(4)]
                public int Quantity { get; set; }

                [JsonName(5)]
                public int Type1 { get; set; }

                [JsonName(6)]
                public int Id1 { get; set; }

                [JsonName(7)]
                public int Type2 { get; set; }

                [JsonName(8)]
                public int Id2 { get; set; }

                /// <summary>
                /// Expands this row's two slots the same way AtkATable.GetStructs does, with the
                /// same empty and overflow cases.
                /// </summary>
                public List<SkillDataStruct> GetStructs()
                {
                    var ret = new List<SkillDataStruct>();
                    for (int i = 1; i <= Quantity; i++)
                    {
                        ret.Add(new SkillDataStruct(ActionType(i), ActionId(i)));
                    }
                    return ret;
                }

                /// <summary>
                /// Any index other than 1 or 2 throws NotSupportedException.
                /// </summary>
                public ActionType ActionType(int index)
                {
                    switch (index)
                    {
                        case 1: return (ActionType)Type1;
                        case 2: return (ActionType)Type2;
                        default: throw new NotSupportedException("未定義的Atk S Type : " + index);
                    }
                }

                /// <summary>
                /// Must match ActionType slot for slot.
                /// </summary>
                public int ActionId(int index)
                {
                    switch (index)
                    {
                        case 1: return Id1;
                        case 2: return Id2;
                        default: throw new NotSupportedException("未定義的Atk S Id : " + index);
                    }
                }
                /// <summary>
                /// Reads Msg from the StringAtkS row for NameId. StringAtkS has no Kind column, so
                /// this row type offers no Kind.
                /// </summary>
                public string Description { get { return PBSettingsV3.Skill.StringAtkS[NameId].Msg; } }
                /// <summary>
                /// True only when both values are set. For example, SelectTargetId 0 with SelectNum
                /// 1 gives true, while SelectTargetId -1 or SelectNum 0 gives false.
                /// </summary>
                public bool IsSelectMainSkill { get { return SelectTargetId >= 0 && SelectNum > 0; } }
            }
        }

        /// <summary>
        /// Text rows for AtkSTable, without the Kind column that StringAtkA has.
        /// </summary>
        public class StringAtkSTable : TableBase<StringAtkSTable.Row>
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

        /// <summary>
        /// Four action slots instead of two, and an Icon column at index 1 that pushes NameId to
        /// index 2 and the slots to indices 3 to 11.
        /// </summary>
        public class DefATable : TableBase<DefATable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }

                /// <summary>
                /// Kept as a raw Json value; nothing in this row reads it.
                /// </summary>
                [JsonName(1)]
                public Json Icon { get; set; }

                //標題ID
                [JsonName(2)]
                public int NameId { get; set; }
                /// <summary>
                /// 技能名稱
                /// </summary>
                [JsonIgnore]
                public string Name { get { return PBSettingsV3.Skill.StringDefA[NameId] == null ? null : PBSettingsV3.Skill.StringDefA[NameId].Name; } }

                /// <summary>
                /// Up to 4 works here, while 5 or more makes GetStructs throw when it reaches slot
                /// 5.
                /// </summary>
                [JsonName(3)]
                public int Quantity { get; set; }

                [JsonName(4)]
                public int Type1 { get; set; }

                [JsonName(5)]
                public int Id1 { get; set; }

                [JsonName(6)]
                public int Type2 { get; set; }

                [JsonName(7)]
                public int Id2 { get; set; }

                [JsonName(8)]
                public int Type3 { get; set; }

                [JsonName(9)]
                public int Id3 { get; set; }

                [JsonName(10)]
                public int Type4 { get; set; }

                [JsonName(11)]
                public int Id4 { get; set; }

                /// <summary>
                /// For example, Quantity 3 yields slots 1, 2 and 3 and leaves Type4/Id4 unread.
                /// </summary>
                public List<SkillDataStruct> GetStructs()
                {
                    var ret = new List<SkillDataStruct>();
                    for (int i = 1; i <= Quantity; i++)
                    {
                        ret.Add(new SkillDataStruct(ActionType(i), ActionId(i)));
                    }
                    return ret;
                }

                /// <summary>
                /// Accepts 1 to 4; any other index throws NotSupportedException.
                /// </summary>
                public ActionType ActionType(int index)
                {
                    switch (index)
                    {
                        case 1: return (ActionType)Type1;
                        case 2: return (ActionType)Type2;
                        case 3: return (ActionType)Type3;
                        case 4: return (ActionType)Type4;
                        default: throw new NotSupportedException("未定義的Def A Type : " + index);
                    }
                }

                /// <summary>
                /// Same four-way mapping as ActionType, for the Id columns.
                /// </summary>
                public int ActionId(int index)
                {
                    switch (index)
                    {
                        case 1: return Id1;
                        case 2: return Id2;
                        case 3: return Id3;
                        case 4: return Id4;
                        default: throw new NotSupportedException("未定義的Def A Id : " + index);
                    }
                }
                /// <summary>
                /// Msg from the StringDefA row for NameId.
                /// </summary>
                public string Description { get { return PBSettingsV3.Skill.StringDefA[NameId].Msg; } }
            }
        }

        /// <summary>
        /// Name and Msg text for DefATable rows.
        /// </summary>
        public class StringDefATable : TableBase<StringDefATable.Row>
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

        /// <summary>
        /// Two slots and no selection columns, so NameId sits at index 1 and the slots follow from
        /// index 2.
        /// </summary>
        public class DefSTable : TableBase<DefSTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }

                //標題ID
                [JsonName(1)]
                public int NameId { get; set; }
                /// <summary>
                /// 技能名稱
                /// </summary>
                [JsonIgnore]
                public string Name { get { return PBSettingsV3.Skill.StringDefS[NameId] == null ? null : PBSettingsV3.Skill.StringDefS[NameId].Name; } }

                [JsonName(2)]
                public int Quantity { get; set; }

                [JsonName(3)]
                public int Type1 { get; set; }

                [JsonName(4)]
                public int Id1 { get; set; }

                [JsonName(5)]
                public int Type2 { get; set; }

                [JsonName(6)]
                public int Id2 { get; set; }

                /// <summary>
                /// Same expansion as the other two-slot tables; Quantity above 2 throws.
                /// </summary>
                public List<SkillDataStruct> GetStructs()
                {
                    var ret = new List<SkillDataStruct>();
                    for (int i = 1; i <= Quantity; i++)
                    {
                        ret.Add(new SkillDataStruct(ActionType(i), ActionId(i)));
                    }
                    return ret;
                }

                /// <summary>
                /// Any index other than 1 or 2 throws NotSupportedException.
                /// </summary>
                public ActionType ActionType(int index)
                {
                    switch (index)
                    {
                        case 1: return (ActionType)Type1;
                        case 2: return (ActionType)Type2;
                        default: throw new NotSupportedException("未定義的Def S Type : " + index);
                    }
                }

                public int ActionId(int index)
                {
                    switch (index)
                    {
                        case 1: return Id1;
                        case 2: return Id2;
                        default: throw new NotSupportedException("未定義的Def S Id : " + index);
                    }
                }
                /// <summary>
                /// Msg from the StringDefS row for NameId.
                /// </summary>
                public string Description { get { return PBSettingsV3.Skill.StringDefS[NameId].Msg; } }
            }
        }

        /// <summary>
        /// Name and Msg text for DefSTable rows.
        /// </summary>
        public class StringDefSTable : TableBase<StringDefSTable.Row>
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

        /// <summary>
        /// No action slots and no GetStructs. Name returns the Msg column of StringBuffer, because
        /// that table has no Name column.
        /// </summary>
        public class BufferTable : TableBase<BufferTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }

                //標題ID
                [JsonName(1)]
                public int NameId { get; set; }
                /// <summary>
                /// 技能名稱
                /// </summary>
                [JsonIgnore]
                public string Name { get { return PBSettingsV3.Skill.StringBuffer[NameId] == null ? null : PBSettingsV3.Skill.StringBuffer[NameId].Msg; } }

                /// <summary>
                /// An integer here, unlike the string Kind column of StringAtkA.
                /// </summary>
                [JsonName(2)]
                public int Kind { get; set; }

                [JsonName(3)]
                public bool IsDisplay { get; set; }

                /// <summary>
                /// Action, Condition and Prop each have their own parameters: ActParam1 to
                /// ActParam6, CondParam1 to CondParam3, and PropParam1.
                /// </summary>
                [JsonName(4)]
                public int Action { get; set; }

                [JsonName(5)]
                public int ActParam1 { get; set; }

                [JsonName(6)]
                public int ActParam2 { get; set; }

                [JsonName(7)]
                public int ActParam3 { get; set; }

                [JsonName(8)]
                public int ActParam4 { get; set; }

                [JsonName(9)]
                public int ActParam5 { get; set; }

                [JsonName(10)]
                public int ActParam6 { get; set; }

                [JsonName(11)]
                public int Condition { get; set; }

                [JsonName(12)]
                public int CondParam1 { get; set; }

                [JsonName(13)]
                public int CondParam2 { get; set; }

                [JsonName(14)]
                public int CondParam3 { get; set; }

                [JsonName(15)]
                public int Prop { get; set; }

                [JsonName(16)]
                public int PropParam1 { get; set; }
                [JsonName(17)]
                public int Timing { get; set; }
                /// <summary>
                /// An integer column, separate from SkillTable's Buffer table property.
                /// </summary>
                [JsonName(18)]
                public int Buffer { get; set; }

                /// <summary>
                /// ParamA to ParamF follow Buffer at indices 19 to 24.
                /// </summary>
                [JsonName(19)]
                public int ParamA { get; set; }
                [JsonName(20)]
                public int ParamB { get; set; }
                [JsonName(21)]
                public int ParamC { get; set; }

                [JsonName(22)]
                public int ParamD { get; set; }
                [JsonName(23)]
                public int ParamE { get; set; }
                [JsonName(24)]
                public int ParamF { get; set; }

                /// <summary>
                /// The last three columns hold ids, at indices 25 to 27.
                /// </summary>
                [JsonName(25)]
                public int ConditionId { get; set; }
                [JsonName(26)]
                public int AddAniId { get; set; }
                [JsonName(27)]
                public int IconId { get; set; }
            }
        }

        /// <summary>
        /// Text for BufferTable rows: only a Msg column.
        /// </summary>
        public class StringBufferTable : TableBase<StringBufferTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }

                [JsonName(1)]
                public string Msg { get; set; }
            }
        }

        /// <summary>
        /// Columns only: an action with three parameters, a condition with two, a prop with one,
        /// and a Target with four ObjParam columns.
        /// </summary>
        public class PassiveTable : TableBase<PassiveTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }

                [JsonName(1)]
                public int Action { get; set; }

                [JsonName(2)]
                public int ActParam1 { get; set; }

                [JsonName(3)]
                public int ActParam2 { get; set; }

                [JsonName(4)]
                public int ActParam3 { get; set; }

                [JsonName(5)]
                public int Condition { get; set; }

                [JsonName(6)]
                public int CondParam1 { get; set; }

                [JsonName(7)]
                public int CondParam2 { get; set; }

                [JsonName(8)]
                public int Prop { get; set; }

                [JsonName(9)]
                public int PropParam1 { get; set; }

                [JsonName(10)]
                public int Target { get; set; }

                [JsonName(11)]
                public int ObjParam1 { get; set; }

                [JsonName(12)]
                public int ObjParam2 { get; set; }

                [JsonName(13)]
                public int ObjParam3 { get; set; }

                [JsonName(14)]
                public int ObjParam4 { get; set; }
                /// <summary>
                /// Timing at index 15 is where OpenTable keeps ObjParam5 instead.
                /// </summary>
                [JsonName(15)]
                public int Timing { get; set; }
                [JsonName(16)]
                public int ActionId { get; set; }
                [JsonName(17)]
                public int ConditionId { get; set; }
                [JsonName(18)]
                public int TargetId { get; set; }
            }
        }

        /// <summary>
        /// Same layout as PassiveTable up to index 14; index 15 holds ObjParam5 where PassiveTable
        /// has Timing, and there is no Timing column.
        /// </summary>
        public class OpenTable : TableBase<OpenTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }

                [JsonName(1)]
                public int Action { get; set; }

                [JsonName(2)]
                public int ActParam1 { get; set; }

                [JsonName(3)]
                public int ActParam2 { get; set; }

                [JsonName(4)]
                public int ActParam3 { get; set; }

                [JsonName(5)]
                public int Condition { get; set; }

                [JsonName(6)]
                public int CondParam1 { get; set; }

                [JsonName(7)]
                public int CondParam2 { get; set; }

                [JsonName(8)]
                public int Prop { get; set; }

                [JsonName(9)]
                public int PropParam1 { get; set; }

                [JsonName(10)]
                public int Target { get; set; }

                [JsonName(11)]
                public int ObjParam1 { get; set; }

                [JsonName(12)]
                public int ObjParam2 { get; set; }

                [JsonName(13)]
                public int ObjParam3 { get; set; }

                [JsonName(14)]
                public int ObjParam4 { get; set; }

                [JsonName(15)]
                public int ObjParam5 { get; set; }
                [JsonName(16)]
                public int ActionId { get; set; }
                [JsonName(17)]
                public int ConditionId { get; set; }
                [JsonName(18)]
                public int TargetId { get; set; }
            }
        }

        /// <summary>
        /// Adds a support flag and animation columns (indices 1 to 5) before eight ActParams and
        /// five ObjParams, then the id columns and up to two extra passive ids.
        /// </summary>
        public class ActiveTable : TableBase<ActiveTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }

                [JsonName(1)]
                public bool IsSupport { get; set; }

                [JsonName(2)]
                public int AttackAniId { get; set; }

                [JsonName(3)]
                public int HurtAniId { get; set; }

                [JsonName(4)]
                public int HurtAniType { get; set; }

                [JsonName(5)]
                public int HurtAniSize { get; set; }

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

                [JsonName(13)]
                public int ActParam7 { get; set; }

                [JsonName(14)]
                public int ActParam8 { get; set; }

                [JsonName(15)]
                public int Condition { get; set; }

                [JsonName(16)]
                public int CondParam1 { get; set; }

                [JsonName(17)]
                public int CondParam2 { get; set; }

                [JsonName(18)]
                public int Prop { get; set; }

                [JsonName(19)]
                public int PropParam1 { get; set; }

                [JsonName(20)]
                public int Target { get; set; }

                [JsonName(21)]
                public int ObjParam1 { get; set; }

                [JsonName(22)]
                public int ObjParam2 { get; set; }

                [JsonName(23)]
                public int ObjParam3 { get; set; }

                [JsonName(24)]
                public int ObjParam4 { get; set; }

                [JsonName(25)]
                public int ObjParam5 { get; set; }
                [JsonName(26)]
                public int ActionId { get; set; }
                [JsonName(27)]
                public int ConditionId { get; set; }
                [JsonName(28)]
                public int TargetId { get; set; }
                /// <summary>
                /// Count column for the ExPassiveId slots; GetExActive does not read it.
                /// </summary>
                [JsonName(29)]
                public int ExNum { get; set; }
                [JsonName(30)]
                public int ExPassiveId1 { get; set; }
                [JsonName(31)]
                public int ExPassiveId2 { get; set; }

                /// <summary>
                /// Returns the 1-based extra passive id slot; for example, GetExActive(2) returns
                /// ExPassiveId2. Any other index throws NotSupportedException, whatever ExNum
                /// holds.
                /// </summary>
                public int GetExActive(int index)
                {
                    switch (index)
                    {
                        case 1: return ExPassiveId1;
                        case 2: return ExPassiveId2;
                        default: throw new NotSupportedException("取得錯誤擴充被動技id : " + index);
                    }
                }
            }
        }
    }
}
