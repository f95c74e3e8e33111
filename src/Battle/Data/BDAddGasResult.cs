/*
 * Restores gas to the target. Action 0 uses ParamA as a flat amount, and action 1 takes ParamA
 * percent of the target's MaxGas. Both go through the private Run(int), which scales the amount by
 * the target's Gas rate and rounds up. Default builds a result with no table row (Id -1), cast by
 * the user object, for gas given outside the skill table.
 */
using System.Collections.Generic;

namespace Battle.Data
{
    /// <summary> 動作 : 回復怒氣Gas </summary>
    public class BDAddGasResult : BDBaseActionResult
    {
        public BDAddGasResult(int id, IBDActionObj selfObj, BDConditionParam param, List<BDPassive> exPassive, bool checkPassive)
            : base(id, selfObj, param, exPassive, checkPassive) { }

        #region 資料區
        /// <summary> 動作種類 </summary>
        public override BattleActionKind Kind { get { return BattleActionKind.AddGas; } }
        #endregion 資料區

        /// <summary> 回復量 </summary>
        public int Num { get; set; }

        public override void Run()
        {
            var row = Row;
            switch (row.Action)
            {
                default:
                    throw new System.NotSupportedException("尚未定義的回復動作 : " + row.Action);
                case 0:
                    Run(row.ParamA);
                    break;
                case 1:
                    Run(TargetObj.MaxGas.ExMultipliedByPercent(row.ParamA));
                    break;
            }
        }

        private void Run(int num)
        {
            // The amount is multiplied by the rate from ExPercentToRate, then rounded up. For
            // example, with a rate of 1.25 an amount of 10 becomes 12.5, and Num is 13. IsWork
            // then depends on the scaled amount.
            Num = ((float)num * TargetObj.GetPercent(PlayerAbilityRate.Gas, BDConditionParam.Default(SelfObj)).ExPercentToRate()).ExCeiling();
            IsWork = TargetObj.OnAddGas(Num);
        }

        /// <summary> 預設怒氣施放 </summary>
        public static BDAddGasResult Default(IBDActionObj targetObj, int num)
        {
            var bData = BattleDataV2.Instance;
            // With Id -1, Row would throw, so Default calls Run(int) directly instead of Run(). A
            // null exPassive and a false checkPassive mean InsertExPassive adds nothing for this
            // result.
            var result = new BDAddGasResult(-1, bData.User.UserObj, BDConditionParam.Default(targetObj), null, false);
            result.Run(num);
            return result;
        }
    }
}
