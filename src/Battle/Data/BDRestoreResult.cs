/*
 * Restores the target's HP. Run() turns the table row into a base amount. Actions 0 and 1 take a
 * percent of a caster ability, action 5 a percent of the caster's current HP, and actions 51 to 53
 * flat values. Several cases add a step per map object that passes an attribute filter. Every case
 * ends in Run(int), which applies the combo and restore bonuses, rounds up and adds the HP.
 */
using System.Collections.Generic;

namespace Battle.Data
{
    /// <summary> 動作 : 回復HP </summary>
    public class BDRestoreResult : BDBaseActionResult
    {
        public BDRestoreResult(int id, IBDActionObj selfObj, BDConditionParam param, List<BDPassive> exPassive, bool checkPassive)
            : base(id, selfObj, param, exPassive, checkPassive) { }

        #region 連結區
        public override BattleActionKind Kind { get { return BattleActionKind.Restore; } }
        /// <summary> 回復量 </summary>
        public int Num { get; set; }
        #endregion 定義區

        public override void Run()
        {
            var row = Row;
            switch (row.Action)
            {
                default:
                    throw new System.NotSupportedException("尚未定義的回復動作 : " + row.Action);
                case 0:
                    Run((PlayerAbility)row.ParamA, row.ParamB);
                    break;
                case 1:
                    // The percent grows by ParamC for each object on the whole map that passes the
                    // ParamD filter. For example, ParamB 20, ParamC 5 and 4 matches give 40
                    // percent.
                    Run((PlayerAbility)row.ParamA, row.ParamB + row.ParamC *
                        BData.Map.GetAllBlockObjs<IBDActionObj>().FilterAttributeObj((FilterAttributeType)row.ParamD).Count);
                    break;
                case 5:
                    Run(SelfObj.Hp.ExMultipliedByPercent(row.ParamA + row.ParamB *
                        BData.Map.GetAllBlockObjs<IBDActionObj>().FilterAttributeObj((FilterAttributeType)row.ParamC).Count));
                    break;
                case 51:
                    Run(row.ParamA);
                    break;
                case 52:
                    // Only objects in the blocks around the caster's index are counted, with
                    // ParamC passed as the range, before the ParamD filter is applied.
                    Run(row.ParamA + row.ParamB *
                        BData.Map.GetBlockObjs<IBDActionObj>(MapMethod.GetAroundIndex(SelfObj.ObjIndex, row.ParamC, true)).FilterAttributeObj((FilterAttributeType)row.ParamD).Count);
                    break;
                case 53:
                    Run(row.ParamA + row.ParamB *
                        BData.Map.GetAllBlockObjs<IBDActionObj>().FilterAttributeObj((FilterAttributeType)row.ParamC).Count);
                    break;
            }
        }

        /// <summary> 用於各種取百分比 </summary>
        public void Run(PlayerAbility ability, int percent)
        {
            // The ability value is read from the caster, but under a restore condition built for
            // the target.
            var conditionParam = BDConditionParam.Restore(TargetObj, 0);
            Run(SelfObj.GetAbility(ability, conditionParam).ExMultipliedByPercent(percent));
        }

        public void Run(int baseValue)
        {
            var cond = BDConditionParam.Restore(TargetObj, 0);
            var cond2 = BDConditionParam.Restore(SelfObj, 0);
            float comboBack = SelfObj.GetComboAddRate();
            // The restore rate is the target's Restore percent, evaluated with a condition built
            // for the caster.
            float restoreRate = TargetObj.GetPercent(PlayerAbilityRate.Restore, cond2).ExPercentToRate();
            // The two bonuses multiply. For example, baseValue 100, combo 0.5 and restore rate
            // 0.25 give 100 × 1.5 × 1.25 = 187.5, rounded up to 188.
            int value = (baseValue * (1f + comboBack) * (1f + restoreRate)).ExCeiling();
            IsWork = TargetObj.OnAddHp(value);
            Num = value;
        }
    }
}
