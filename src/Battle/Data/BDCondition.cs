/*
 * Evaluates battle conditions read from the PBSettingsV3 BattleAction tables. IsEnough looks up a
 * condition form, walks its condition ids in order and sends each to Absolute or Relative
 * according to the row's Type. Absolute conditions read world state: monsters, map blocks, the
 * user object or the acting object itself. Relative conditions need a BDConditionParam that
 * carries a target and a crit flag. Both read battle state through the BattleDataV2.Instance
 * singleton, and the probability case uses the static random source set by Instance.
 */
using Common.Settings;
using Common.Settings.TablesV3;
using System;
using System.Collections.Generic;
using UniLinq;
namespace Battle.Data
{
    public class BDCondition
    {
        #region Single
        /// <summary>
        /// One shared instance, created lazily by Instance and reused by every caller.
        /// </summary>
        private static BDCondition _instance;
        /// <summary>
        /// Static, so it is shared by the single instance; each call to Instance replaces it with
        /// the caller's source.
        /// </summary>
        private static IBRandom _random;
        public BDCondition()
        {
        }
        /// <summary>
        /// Creates the instance on the first call only, but stores the given random source on every
        /// call, so later rolls use whichever source was passed last.
        /// </summary>
        public static BDCondition Instance(IBRandom random)
        {
            if (_instance == null)
            {
                _instance = new BDCondition();
            }
            _random = random;
            return _instance;
        }
        #endregion

        #region 屬性
        /// <summary>
        /// Read on every access, so conditions always see the current BattleDataV2.Instance rather
        /// than a cached copy.
        /// </summary>
        private BattleDataV2 BData
        {
            get { return BattleDataV2.Instance; }
        }
        #endregion

        #region 條件
        /// <summary>
        /// All conditions in the form must pass, and the loop stops at the first one that fails. A
        /// form with Quantity 0 skips the loop and returns true. Leaving param null makes every
        /// relative condition in the form fail.
        /// </summary>
        public bool IsEnough(int tableId, IBDActionObj self, BDConditionParam param = null)
        {
            BattleActionTable.ConditionFormTable.Row conditionForm = PBSettingsV3.BattleAction.ConditionForm[tableId];
            // Condition slots are 1-based, so the loop runs from 1 up to and including Quantity.
            for (int i = 1, max = conditionForm.Quantity; i <= max; i++)
            {
                if (!IsEnoughCondition(conditionForm.GetCondition(i), self, param))
                {
                    return false;
                }
            }
            return true;
        }
        private bool IsEnoughCondition(int tableId, IBDActionObj self, BDConditionParam param)
        {
            BattleActionTable.ConditionTable.Row row = PBSettingsV3.BattleAction.Condition[tableId];
            // Type values up to and including 10000 are handled by Absolute; anything above goes
            // to Relative, which depends on param.
            if (row.Type <= 10000)
            {
                return Absolute(self, row);
            }
            return Relative(self, row, param);
        }
        private bool Absolute(IBDActionObj self, BattleActionTable.ConditionTable.Row row)
        {
            switch (row.Type)
            {
                case 9001:
                    {
                        // Counts every monster that matches the attribute, sep and kind filters in
                        // ParamA to ParamC, then compares that count with ParamE using the
                        // operator in ParamD.
                        List<BDMonsterObj> objs = FilterMethodV2.FilterObjs(BData.Monster.GetAllMonsters(), (FilterAttributeType)row.ParamA, (FilterSepType)row.ParamB, (FilterKindType)row.ParamC);
                        return MathMethod.IsEquation(objs.Count, (EquationType)row.ParamD, row.ParamE);
                    }
                case 9002:
                    {
                        return self.IsMonsterAheadOfMe(row.ParamA, row.ParamB, row.ParamC, row.ParamD, row.ParamE);
                    }
                case 9003:
                    {
                        // Counts monsters whose Hp compares true, by ParamA, against MaxHp scaled
                        // by ParamB through ExPercentToRate and rounded up by ExCeiling. That
                        // count is then compared with ParamD using ParamC.
                        int amount = BData.Monster.GetAllMonsters().Where(x =>
                            MathMethod.IsEquation(x.Hp, (EquationType)row.ParamA, (x.MaxHp * row.ParamB.ExPercentToRate()).ExCeiling())
                        ).Count();
                        return MathMethod.IsEquation(amount, (EquationType)row.ParamC, row.ParamD);
                    }
                case 0:
                    {
                        return true;
                    }
                case 1:
                    {
                        return _random.IsProbability(row.ParamA);
                    }
                case 2:
                    {
                        return MathMethod.IsEquation(BData.User.UserObj.Hp, (EquationType)row.ParamA, (BData.User.UserObj.MaxHp * row.ParamB.ExPercentToRate()).ExCeiling());
                    }
                case 13:
                    {
                        return self.IsHpCompareMaxHp(row.ParamA, row.ParamB);
                    }
                case 8001:
                    {
                        return self.IsInRowRange(row.ParamA, row.ParamB);
                    }
                case 8002:
                    {
                        return self.IsInColRange(row.ParamA, row.ParamB);
                    }
                case 8003:
                    {
                        List<IBDActionObj> objs = BData.Map.GetRowBlockObjs<IBDActionObj>(row.ParamA, row.ParamB);
                        // True only when no object of kind ParamC is present in the row range
                        // ParamA to ParamB.
                        return (FilterMethodV2.FilterKindTypeObj(objs, (FilterKindType)row.ParamC).Count == 0);
                    }
                case 8004:
                    {
                        return MathMethod.IsEquation(FilterMethodV2.FilterAttributeObj(BData.Map.GetAllBlockObjs(), (FilterAttributeType)row.ParamA).Count(), (EquationType)row.ParamB, row.ParamC);
                    }
                case 8005:
                    {
                        return MathMethod.IsEquation(BData.Map.GetAllBlockObjs().Where(x =>
                        {
                            // Blocks without a floor object are not counted. Blocks with one are
                            // counted only when the floor Id equals ParamA.
                            BDMapFloorObj floor = x.GetMapObj<BDMapFloorObj>();
                            if (floor == null)
                            {
                                return false;
                            }
                            if (floor.Id == row.ParamA)
                            {
                                return true;
                            }
                            return false;
                        }).Count(), (EquationType)row.ParamB, row.ParamC);
                    }
                case 8006:
                    {
                        return self.IsFloorAmountAhead(row.ParamA, row.ParamB, row.ParamC);
                    }
                case 8007:
                    {
                        return MathMethod.IsEquation(BData.Map.GetAmountFromArrayCount(row.ParamA, row.ParamB), (EquationType)row.ParamC, row.ParamD);
                    }
                case 8008:
                    {
                        List<BDMapBlock> objs = FilterMethodV2.FilterObjs(BData.Map.GetAllBlockObjs(), (FilterAttributeType)row.ParamA, (FilterSepType)row.ParamB, (FilterKindType)row.ParamC);
                        return MathMethod.IsEquation(objs.Count(), (EquationType)row.ParamD, row.ParamE);
                    }
                case 8009:
                    {
                        return self.IsUnitAmountAhead(row.ParamA, row.ParamB, row.ParamC, row.ParamD, row.ParamE);
                    }
                default:
                    {
                        // Any Type of 10000 or less that has no case here throws, so each new
                        // absolute condition type needs a case in this switch.
                        throw new NotSupportedException("尚未定義的絕對條件 : " + row.Type);
                    }
            }
        }
        private bool Relative(IBDActionObj self, BattleActionTable.ConditionTable.Row row, BDConditionParam param)
        {
            // Without a param there is no target to test, so every relative condition fails
            // instead of throwing.
            if (param == null)
            {
                return false;
            }
            switch (row.Type)
            {
                case 10001:
                    {
                        // All three checks must hold: attribute, sep and kind, with kind read from
                        // the target's Kind.
                        return FilterMethodV2.IsEqualAttribute(param.Target, (FilterAttributeType)row.ParamA) && FilterMethodV2.IsEqualSep(param.Target, (FilterSepType)row.ParamB) && FilterMethodV2.IsEqualKind(param.Target.Kind, (FilterKindType)row.ParamC);
                    }
                case 10002:
                    {
                        return self.IsTargetAheadOfMe(param.Target);
                    }
                case 10006:
                    {
                        return param.Target.IsInRowRange(row.ParamA, row.ParamB);
                    }
                case 10007:
                    {
                        // Passes only when the triggering hit was not a critical hit.
                        return !param.IsCrit;
                    }
                case 10008:
                    {
                        // A target without an array counts as 0 members, so the comparison still
                        // runs.
                        return MathMethod.IsEquation(param.Target.GetArray() != null ? param.Target.GetArray().Count : 0, (EquationType)row.ParamA, row.ParamB);
                    }
                case 10010:
                    {
                        return param.Target.IsHpCompareMaxHp(row.ParamA, row.ParamB);
                    }
                default:
                    {
                        throw new NotSupportedException("尚未定義的相對條件 : " + row.Type);
                    }
            }
        }
        /// <summary>
        /// Joins the form's condition ids, each followed by a space; for ids 5 and 7 the result is
        /// "5 7 ".
        /// </summary>
        public static string Describe(int tableId)
        {
            string desc = string.Empty;
            var conditionForm = PBSettingsV3.BattleAction.ConditionForm[tableId];
            for (int i = 1, max = conditionForm.Quantity; i <= max; i++)
            {
                desc += conditionForm.GetCondition(i) + " ";
            }
            return desc;
        }
        #endregion
    }
}
