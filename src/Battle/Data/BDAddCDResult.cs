/*
 * Restores skill cooldown on the target. For action 0, Run() takes the amount from ParamA and
 * calls Run(int). Run(int) lets the target's OnAddCD decide success and keeps the amount in Num.
 */
using System.Collections.Generic;

namespace Battle.Data
{
    /// <summary> 動作 : 回復技能cd </summary>
    public class BDAddCDResult : BDBaseActionResult
    {
        public BDAddCDResult(int id, IBDActionObj selfObj, BDConditionParam param, List<BDPassive> exPassive, bool checkPassive)
            : base(id, selfObj, param, exPassive, checkPassive) { }

        #region 資料區
        /// <summary> 動作種類 </summary>
        public override BattleActionKind Kind { get { return BattleActionKind.AddCD; } }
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
            }
        }

        public void Run(int num)
        {
            // Num holds the requested amount even when OnAddCD returns false, so check IsWork
            // before using it.
            IsWork = TargetObj.OnAddCD(num);
            Num = num;
        }
    }
}
