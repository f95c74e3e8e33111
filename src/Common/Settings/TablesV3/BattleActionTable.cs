/*
 * Groups five battle tables under one object: action, condition, condition form, probability and
 * target. The container itself stores no rows. Through ITable, its indexer hands back
 * NullableRow.Instance for any id, while AddRow and ContainsRow throw. Each sub-table is fetched
 * from TableManager by a "#battle_action#" key on first property access and cached in a field. The
 * rows are plain records whose properties are numbered by JsonName in declaration order. The
 * condition-form and target rows add accessors that select a numbered slot by index and accept
 * only 1 or 2.
 */
using System;
using Engine.TableV3;
using UnityEngine;


namespace Common.Settings.TablesV3
{
    public class BattleActionTable : ITable
    {
        /// <summary>
        /// Each action row carries a Type, an Action, six generic parameters ParamA to ParamF and
        /// an EffectHurtId. This class gives the parameters no meaning of its own.
        /// </summary>
        public class ActionTable : TableBase<ActionTable.Row>

        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id
                {
                    get;
                    set;
                }

                [JsonName(1)]
                public int Type
                {
                    get;
                    set;
                }

                [JsonName(2)]
                public int Action
                {
                    get;
                    set;
                }

                [JsonName(3)]
                public int ParamA
                {
                    get;
                    set;
                }

                [JsonName(4)]
                public int ParamB
                {
                    get;
                    set;
                }

                [JsonName(5)]
                public int ParamC
                {
                    get;
                    set;
                }

                [JsonName(6)]
                public int ParamD
                {
                    get;
                    set;
                }

                [JsonName(7)]
                public int ParamE
                {
                    get;
                    set;
                }

                [JsonName(8)]
                public int ParamF
                {
                    get;
                    set;
                }

                [JsonName(9)]
                public int EffectHurtId
                {
                    get;
                    set;
                }
            }
        }

        /// <summary>
        /// Condition rows hold a Type and five generic parameters, ParamA to ParamE.
        /// </summary>
        public class ConditionTable : TableBase<ConditionTable.Row>

        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id
                {
                    get;
                    set;
                }

                [JsonName(1)]
                public int Type
                {
                    get;
                    set;
                }

                [JsonName(2)]
                public int ParamA
                {
                    get;
                    set;
                }

                [JsonName(3)]
                public int ParamB
                {
                    get;
                    set;
                }

                [JsonName(4)]
                public int ParamC
                {
                    get;
                    set;
                }

                [JsonName(5)]
                public int ParamD
                {
                    get;
                    set;
                }

                [JsonName(6)]
                public int ParamE
                {
                    get;
                    set;
                }
            }
        }

        /// <summary>
        /// Condition-form rows hold a Quantity and two condition slots, reachable by name or
        /// through GetCondition.
        /// </summary>
        public class ConditionFormTable : TableBase<ConditionFormTable.Row>

        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id
                {
                    get;
                    set;
                }

                [JsonName(1)]
                public int Quantity
                {
                    get;
                    set;
                }

                [JsonName(2)]
                public int Condition1
                {
                    get;
                    set;
                }

                [JsonName(3)]
                public int Condition2
                {
                    get;
                    set;
                }

                /// <summary>
                /// Maps 1 to Condition1 and 2 to Condition2. Any other index, such as 0, 3 or a
                /// negative one, throws NotSupportedException with the index in its message. The
                /// index is not checked against Quantity.
                /// </summary>
                public int GetCondition(int index)
                {
                    switch (index)
                    {
                        case 1:
                            return Condition1;
                        case 2:
                            return Condition2;
                        default:
                            throw new NotSupportedException("超過可使用的條件數量 : " + index);
                    }
                }
            }
        }

        /// <summary>
        /// Probability rows hold only a Type and a single parameter, ParamA.
        /// </summary>
        public class ProbabilityTable : TableBase<ProbabilityTable.Row>

        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id
                {
                    get;
                    set;
                }

                [JsonName(1)]
                public int Type
                {
                    get;
                    set;
                }

                [JsonName(2)]
                public int ParamA
                {
                    get;
                    set;
                }

            }
        }

        /// <summary>
        /// Target rows group their columns into parts. The target part is IsRandom, Target, TParamA
        /// and TParamB, followed by two target filters. The range part is Range, RParamA, RParamB
        /// and InRange, followed by two range filters. A combo part ends the row with five
        /// parameters. TFilterNum and RFilterNum are stored as read, and none of the getters below
        /// checks an index against them.
        /// </summary>
        public class TargetTable : TableBase<TargetTable.Row>

        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id
                {
                    get;
                    set;
                }

                [JsonName(1)]
                public bool IsRandom
                {
                    get;
                    set;
                }

                [JsonName(2)]
                public int Target
                {
                    get;
                    set;
                }

                [JsonName(3)]
                public int TParamA
                {
                    get;
                    set;
                }

                [JsonName(4)]
                public int TParamB
                {
                    get;
                    set;
                }

                [JsonName(5)]
                public int TFilterNum
                {
                    get;
                    set;
                }

                [JsonName(6)]
                public int TFilter1
                {
                    get;
                    set;
                }

                [JsonName(7)]
                public int TFilter1ParamA
                {
                    get;
                    set;
                }

                [JsonName(8)]
                public int TFilter1ParamB
                {
                    get;
                    set;
                }

                [JsonName(9)]
                public int TFilter2
                {
                    get;
                    set;
                }

                [JsonName(10)]
                public int TFilter2ParamA
                {
                    get;
                    set;
                }

                [JsonName(11)]
                public int TFilter2ParamB
                {
                    get;
                    set;
                }

                [JsonName(12)]
                public int Range
                {
                    get;
                    set;
                }

                [JsonName(13)]
                public int RParamA
                {
                    get;
                    set;
                }

                [JsonName(14)]
                public int RParamB
                {
                    get;
                    set;
                }

                [JsonName(15)]
                public bool InRange
                {
                    get;
                    set;
                }

                [JsonName(16)]
                public int RFilterNum
                {
                    get;
                    set;
                }

                [JsonName(17)]
                public int RFilter1
                {
                    get;
                    set;
                }

                [JsonName(18)]
                public int RFilter1ParamA
                {
                    get;
                    set;
                }

                [JsonName(19)]
                public int RFilter1ParamB
                {
                    get;
                    set;
                }

                [JsonName(20)]
                public int RFilter2
                {
                    get;
                    set;
                }

                [JsonName(21)]
                public int RFilter2ParamA
                {
                    get;
                    set;
                }

                [JsonName(22)]
                public int RFilter2ParamB
                {
                    get;
                    set;
                }

                [JsonName(23)]
                public int Combo
                {
                    get;
                    set;
                }

                [JsonName(24)]
                public int CParamA
                {
                    get;
                    set;
                }

                [JsonName(25)]
                public int CParamB
                {
                    get;
                    set;
                }

                [JsonName(26)]
                public int CParamC
                {
                    get;
                    set;
                }

                [JsonName(27)]
                public int CParamD
                {
                    get;
                    set;
                }

                [JsonName(28)]
                public int CParamE
                {
                    get;
                    set;
                }

                /// <summary>
                /// Picks a target filter slot: 1 gives TFilter1 and 2 gives TFilter2. Any other
                /// index throws NotSupportedException, so a loop over filters must stay within 1 to
                /// 2.
                /// </summary>
                public int GetTFilter(int index)
                {
                    switch (index)
                    {
                        case 1:
                            return TFilter1;
                        case 2:
                            return TFilter2;
                        default:
                            throw new NotSupportedException("取得錯誤的目標過濾 : " + index);
                    }
                }

                /// <summary>
                /// Same slot rule as GetTFilter, returning the first parameter of target filter 1
                /// or 2.
                /// </summary>
                public int GetTFilterParamA(int index)
                {
                    switch (index)
                    {
                        case 1:
                            return TFilter1ParamA;
                        case 2:
                            return TFilter2ParamA;
                        default:
                            throw new NotSupportedException("取得錯誤的目標過濾參數A : " + index);
                    }
                }

                /// <summary>
                /// Same slot rule, returning the second parameter of target filter 1 or 2.
                /// </summary>
                public int GetTFilterParamB(int index)
                {
                    switch (index)
                    {
                        case 1:
                            return TFilter1ParamB;
                        case 2:
                            return TFilter2ParamB;
                        default:
                            throw new NotSupportedException("取得錯誤的目標過濾參數B : " + index);
                    }
                }

                /// <summary>
                /// Picks a range filter slot: 1 gives RFilter1 and 2 gives RFilter2. Any other
                /// index throws NotSupportedException.
                /// </summary>
                public int GetRFilter(int index)
                {
                    switch (index)
                    {
                        case 1:
                            return RFilter1;
                        case 2:
                            return RFilter2;
                        default:
                            throw new NotSupportedException("取得錯誤的範圍過濾 : " + index);
                    }
                }

                /// <summary>
                /// Same slot rule as GetRFilter, returning the first parameter of range filter 1 or
                /// 2.
                /// </summary>
                public int GetRFilterParamA(int index)
                {
                    switch (index)
                    {
                        case 1:
                            return RFilter1ParamA;
                        case 2:
                            return RFilter2ParamA;
                        default:
                            throw new NotSupportedException("取得錯誤的範圍過濾參數A : " + index);
                    }
                }

                /// <summary>
                /// Same slot rule, returning the second parameter of range filter 1 or 2.
                /// </summary>
                public int GetRFilterParamB(int index)
                {
                    switch (index)
                    {
                        case 1:
                            return RFilter1ParamB;
                        case 2:
                            return RFilter2ParamB;
                        default:
                            throw new NotSupportedException("取得錯誤的範圍過濾參數B : " + index);
                    }
                }
            }
        }

        /// <summary>
        /// Explicit implementation, so it is reached only through an ITable reference. Every id,
        /// valid or not, gets the shared NullableRow.Instance, so generic lookups never receive
        /// null from this container.
        /// </summary>
        ITableRow ITable.this[int id]
        {
            get { return NullableRow.Instance; }
        }

        /// <summary>
        /// The container takes no rows of its own. Any attempt to load a row into it through ITable
        /// throws NotSupportedException.
        /// </summary>
        void ITable.AddRow(object row)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Asking whether an id exists throws instead of returning false, so generic code must not
        /// probe this container.
        /// </summary>
        bool ITable.ContainsRow(int id)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Cache for Action; it stays null until the first successful fetch.
        /// </summary>
        ActionTable _action = null;

        public ActionTable Action
        {
            get
            {
                // A null from GetTable is not cached, so the fetch repeats on the next access. A
                // table of another type under this key makes the cast throw InvalidCastException.
                return _action == null ? _action = (ActionTable)TableManager.GetTable("#battle_action#action") : _action;
            }
        }

        /// <summary>
        /// Cache for Condition; it stays null until the first successful fetch.
        /// </summary>
        ConditionTable _condition = null;

        public ConditionTable Condition
        {
            get
            {
                // Follows the same lazy fetch and cast rule as Action, using the condition key.
                return _condition == null ? _condition = (ConditionTable)TableManager.GetTable("#battle_action#condition") : _condition;
            }
        }

        /// <summary>
        /// Cache for ConditionForm; it stays null until the first successful fetch.
        /// </summary>
        ConditionFormTable _conditionForm = null;

        public ConditionFormTable ConditionForm
        {
            get
            {
                // Follows the same lazy fetch and cast rule as Action, using the condition_form
                // key.
                return _conditionForm == null ? _conditionForm = (ConditionFormTable)TableManager.GetTable("#battle_action#condition_form") : _conditionForm;
            }
        }

        /// <summary>
        /// Cache for Probability; it stays null until the first successful fetch.
        /// </summary>
        ProbabilityTable _probability = null;

        public ProbabilityTable Probability
        {
            get
            {
                // Follows the same lazy fetch and cast rule as Action, using the probability key.
                return _probability == null ? _probability = (ProbabilityTable)TableManager.GetTable("#battle_action#probability") : _probability;
            }
        }

        /// <summary>
        /// Cache for Target; it stays null until the first successful fetch.
        /// </summary>
        TargetTable _target = null;

        public TargetTable Target
        {
            get
            {
                // Follows the same lazy fetch and cast rule as Action, using the target key.
                return _target == null ? _target = (TargetTable)TableManager.GetTable("#battle_action#target") : _target;
            }
        }
    }

}
