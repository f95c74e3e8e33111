/*
 * Changes the target's HP through OnAddHp with an amount chosen by the table row. Action 0 takes
 * ParamB percent of an HP value selected by ParamA. Action 1 works from the gap between the
 * caster's and the target's HP ratios. Actions 3 and 4 raise the ParamB percent by ParamC for each
 * filtered object around or across the caster. Any other action code, including 2, throws.
 */
using System.Collections.Generic;
using System.Linq;

namespace Battle.Data
{
    /// <summary> 動作 : 受傷 </summary>
    public class BDAddHpResult : BDBaseActionResult
    {
        public BDAddHpResult(int id, IBDActionObj selfObj, BDConditionParam param, List<BDPassive> exPassive, bool checkPassive)
            : base(id, selfObj, param, exPassive, checkPassive) { }

        #region 定義區
        public override BattleActionKind Kind { get { return BattleActionKind.AddHp; } }
        /// <summary> 受傷量 </summary>
        public int Num { get; private set; }
        #endregion 定義區

        public override void Run()
        {
            var row = Row;
            switch (row.Action)
            {
                default:
                    throw new System.NotSupportedException("尚未定義的受傷動作 : " + row.Action);
                case 0:
                    Run(GetHpMethodV2.Get((GetHpType)row.ParamA, TargetObj).ExMultipliedByPercent(row.ParamB));
                    break;
                case 1:
                    // The amount is MaxHp of the target times (caster HP% × ParamA/100 − target
                    // HP%)/100, rounded up. For example, caster 50/100, ParamA 100, target 30/100
                    // with MaxHp 200 gives (50 − 30)/100 × 200 = 40. If the target's ratio is
                    // higher, the amount is negative.
                    Run(((TargetObj.MaxHp * ((((float)SelfObj.Hp / (float)SelfObj.MaxHp) * 100 * row.ParamA / 100 - ((float)TargetObj.Hp / (float)TargetObj.MaxHp) * 100) / 100)).ExCeiling()));
                    break;
                case 3:
                    var actionObjs_a = new List<IBDActionObj>();
                    actionObjs_a.AddRange(SelfObj.GetTargetRange_Around(row.ParamD));
                    // The caster is added before filtering, so it counts too if it passes the
                    // ParamE filter. For example, ParamB 50, ParamC 10 and 3 matches give 80
                    // percent.
                    actionObjs_a.Add(SelfObj);
                    actionObjs_a = actionObjs_a.FilterAttributeObj((FilterAttributeType)row.ParamE);
                    Run(GetHpMethodV2.Get((GetHpType)row.ParamA, TargetObj).ExMultipliedByPercent(row.ParamB + row.ParamC * actionObjs_a.Count()));
                    break;
                case 4:
                    var actionObjs_b = new List<IBDActionObj>();
                    actionObjs_b.AddRange(SelfObj.GetTargetRange_Cross(row.ParamD));
                    // This case does the same as action 3 but counts the cross-shaped range of
                    // ParamD instead of the surrounding one.
                    actionObjs_b.Add(SelfObj);
                    actionObjs_b = actionObjs_b.FilterAttributeObj((FilterAttributeType)row.ParamE);
                    Run(GetHpMethodV2.Get((GetHpType)row.ParamA, TargetObj).ExMultipliedByPercent(row.ParamB + row.ParamC * actionObjs_b.Count()));
                    break;
            }
        }

        public void Run(int num)
        {
            IsWork = TargetObj.OnAddHp(num);
            Num = num;
        }
    }
}
