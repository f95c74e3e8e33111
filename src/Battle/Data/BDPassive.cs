/*
 * Passive skill built from the Passive settings row, with its trigger timing cast from the row's
 * Timing number. The IsEnough overloads check the timing only, the condition only, or both.
 * RunAction runs every action it creates immediately and returns only the results whose IsWork is
 * set, so an empty list can mean that nothing took effect.
 */
using System.Collections.Generic;

using Common.Settings;

namespace Battle.Data {
    /// <summary>
    /// 被動技
    /// </summary>
    public class BDPassive : BDBaseSkill {
        public BDPassive(int passiveId, IBDActionObj self) : base(self) {
            var passiveRow = PBSettingsV3.Skill.Passive[passiveId];

            TimingType = (TimingType)passiveRow.Timing;
            ActionId = passiveRow.ActionId;

            ConditionFormId = passiveRow.ConditionId;
            TargetId = passiveRow.TargetId;
        }

        public override ActionType BaseType {
            get { return ActionType.Passive; }
        }

        public TimingType TimingType { get; private set; }
        
        /// <summary>
        /// 判斷是否符合該Timing觸發, 判斷是否所有條件執行OK
        /// </summary>
        /// <param name="timingTypes"></param>
        /// <param name="param"></param>
        public bool IsEnough(List<TimingType> timingTypes, BDConditionParam param) {
            // Because && short-circuits, the condition check, which draws on the shared random
            // instance, is skipped whenever the timing is not in the list.
            return (timingTypes.Contains(this.TimingType)) && BDCondition.Instance(BData.Random).IsEnough(ConditionFormId, Self, param);
        }

        /// <summary>
        /// 判斷是否符合該Timing觸發.(沒有額外參數)
        /// </summary>
        /// <param name="timingTypes"></param>
        public bool IsEnough(List<TimingType> timingTypes) {
            return timingTypes.Contains(this.TimingType);
        }

        /// <summary>
        /// 判斷是否所有條件執行OK
        /// </summary>
        public bool IsEnough(BDConditionParam param) {
            // Unlike the timing overloads, this one ignores TimingType entirely.
            return BDCondition.Instance(BData.Random).IsEnough(ConditionFormId, Self, param);
        }

        /// <summary>
        /// 執行行為
        /// <para>有指定Target目標, 就抓出所有目標做RunAction</para>
        /// </summary>
        public List<BDBaseActionResult> RunAction(BDConditionParam param) {
            ShowPassiveLog();
            
            var results = new List<BDBaseActionResult>();

            // A non-negative TargetId uses the skill's own targeting and ignores param; a negative
            // TargetId acts only on the caller's param and its Target, and if param is also null
            // it returns an empty list.
            if (TargetId >= 0) {
                var targetObjs = GetTargets();
                for (int it = 0, max = targetObjs.Count; it < max; it++) {
                    var trarget = targetObjs[it];
                    var result = BDAction.Create(ActionId, Self, BDConditionParam.Default(trarget), null, false);
                    result.Run();

                    // Results are run before this filter, so an action whose IsWork is false has
                    // still been run but is not reported.
                    if (result.IsWork) {
                        results.Add(result);
                    }
                }
            } else if(param != null) {
                // The caller's param object itself is handed on, so values already set on it, such
                // as attack or restore amounts, reach the action.
                var result = BDAction.Create(ActionId, Self, param, null, false);
                result.Run();

                if (result.IsWork) {
                    results.Add(result);
                }
            }

            return results;
        }

        public override string Describe() {
            return string.Format(@"時間點: {0} {1}", 
                this.TimingType,
                base.Describe());
        }

        protected void ShowPassiveLog() {
            DebugEx.Log(string.Format(@"[{0} {1}] <color=#33FF66>被動技 : {2}</color>", Self.ObjType, Self.ObjIndex,
                Describe()));
        }

        public static BDPassive Create(int passiveId, IBDActionObj self) {
            return new BDPassive(passiveId, self);
        }
    }
}
