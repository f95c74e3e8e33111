/*
 * Opening skill built from the Open settings row. RunAction resolves targets through the base
 * GetTargets and, for each target, creates an action with a default param and no extra passives
 * and runs it at once, keeping no results. RunAction does not call IsEnough, so callers check the
 * condition first.
 */
using Common.Settings;

namespace Battle.Data {
    /// <summary>
    /// 開場技
    /// </summary>
    public class BDBaseOpen : BDBaseSkill {
        public BDBaseOpen(int openId, IBDActionObj self) : base(self) {
            var openRow = PBSettingsV3.Skill.Open[openId];

            ActionId = openRow.ActionId;
            ConditionFormId = openRow.ConditionId;
            TargetId = openRow.TargetId;
        }

        public override ActionType BaseType {
            get { return ActionType.Open; }
        }

        public bool IsEnough() {
            return BDCondition.Instance(BData.Random).IsEnough(ConditionFormId, Self, null);
        }

        /// <summary>
        /// 執行行為
        /// </summary>
        public void RunAction() {
            ShowOpenLog();            
            var targetObjs = GetTargets();
            for (int it = 0, max = targetObjs.Count; it < max; it++) {
                var trarget = targetObjs[it];
                // A separate param is made for each target so no state is shared between targets.
                var result = BDAction.Create(ActionId, Self, BDConditionParam.Default(trarget), null, false);
                result.Run();
            }            
        }
        
        protected void ShowOpenLog() {
            DebugEx.Log(string.Format(@"[{0} {1}] <color=#CC66FF>開場技 : {2}</color>", Self.ObjType, Self.ObjIndex,
                Describe()));
        }

        public static BDBaseOpen Create(int openId, IBDActionObj self) {
            return new BDBaseOpen(openId, self);
        }
    }
}
