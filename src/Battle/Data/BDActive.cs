/*
 * Builds an active skill from the settings row for its id, copying the action, condition and
 * target ids and wrapping each extra passive the row lists so it is passed along to every action
 * the skill creates. RunMainSkill drives it: for each Active entry it makes a main-skill instance,
 * checks its condition, takes targets from the caller's selection or from the skill's own target
 * id, and collects one result per target. No result is run until every entry has been checked and
 * targeted. Entries of any other type are only logged.
 */
using System.Collections.Generic;
using Common.Settings;

namespace Battle.Data {
    /// <summary>
    /// 主動技
    /// </summary>
    public class BDActive : BDBaseSkill {
        public BDActive(int activeId, IBDActionObj self) : base(self) {
            var activeRow = PBSettingsV3.Skill.Active[activeId];

            ActionId = activeRow.ActionId;
            ConditionFormId = activeRow.ConditionId;
            TargetId = activeRow.TargetId;

            IsMainSkill = false;
            IsSupport = activeRow.IsSupport;

            // 是否有額外生成的被動
            if (activeRow.ExNum > 0) {
                ExActives = new List<BDPassive>();
                // Extra passive slots are 1-based and inclusive; for example, ExNum 2 reads
                // GetExActive(1) and GetExActive(2).
                for (int i = 1; i <= activeRow.ExNum; i++) {
                    ExActives.Add(new BDPassive(activeRow.GetExActive(i), self));
                }
            }
        }

        /// <summary>
        /// 是否為主技能.
        /// </summary>
        public bool IsMainSkill { get; set; }

        /// <summary>
        /// 是否是援護技能.
        /// </summary>
        public bool IsSupport { get; set; }

        public List<BDPassive> ExActives { get; set; }

        public bool IsEnough() {
            // The condition is checked with a null param, so it cannot depend on any particular
            // target.
            return BDCondition.Instance(BData.Random).IsEnough(ConditionFormId, Self, null);
        }

        /// <summary>
        /// 取得目標玩家清單.
        /// </summary>
        public List<IBDActionObj> GetTargets(List<IBDActionObj> targets) {
            // Targets are picked by TargetId from the given candidates, relative to Self.
            return BDTarget.Instance(BData.Random).GetTargetObjs(TargetId, Self, targets);
        }

        public override ActionType BaseType {
            get { return ActionType.Active; }
        }

        /// <summary>
        /// 執行行為. (不管條件是什麼, 執行該行為預設的TargetId人物物件, 傷害及執行紀錄.)
        /// </summary>
        public List<BDBaseActionResult> RunAction() {
            return RunAction(GetTargets());
        }

        /// <summary>
        /// 執行行為, 指定對象是玩家.
        /// </summary>
        public List<BDBaseActionResult> RunActionForSelect(List<IBDActionObj> selectTargetObjs) {            
            return RunAction(GetTargets(selectTargetObjs));
        }

        /// <summary>
        /// 往指定目標玩家進行效果實作
        /// </summary>
        protected List<BDBaseActionResult> RunAction(List<IBDActionObj> targetObjs) {
            ShowActiveLog();

            var results = new List<BDBaseActionResult>();

            for (int it = 0, max = targetObjs.Count; it < max; it++) {
                var target = targetObjs[it];
                // Each target gets its own default param, while ExActives and true are the same
                // for every target; results are only created here, so the caller must call Run on
                // them.
                var result = BDAction.Create(ActionId, Self, BDConditionParam.Default(target), ExActives, true);
                // The flag is copied onto each result so it still marks main-skill actions after
                // it leaves this skill.
                result.IsMainSkill = IsMainSkill;

                results.Add(result);
            }

            return results;
        }

        public override string Describe() {
            return string.Format(@"主動技: {0} {1}", 
                IsMainSkill,
                base.Describe());    
        }

        protected void ShowActiveLog() {
            DebugEx.Log(string.Format(@"[{0} {1}] <color=#FF3333>主動技 : {2}</color>", Self.ObjType, Self.ObjIndex,
                Describe()));
        }

        public static BDActive Create(int activeId, IBDActionObj self) {
            return new BDActive(activeId, self);
        }

        /// <summary>
        /// The constructor always sets IsMainSkill to false, so the flag can only be raised after
        /// construction.
        /// </summary>
        public static BDActive CreateMainSkill(int id, IBDActionObj self) {
            var activeMainSkill = Create(id, self);
            activeMainSkill.IsMainSkill = true;

            return activeMainSkill;
        }

        /// <summary>
        /// Returns one inner list per Active entry whose condition passed, so a failed entry leaves
        /// no slot and outer indexes need not line up with skillDatas; selectTargets must be
        /// non-null, and an empty list means default targeting.
        /// </summary>
        public static List<List<BDBaseActionResult>> RunMainSkill(IBDActionObj self,
            List<SkillDataStruct> skillDatas, List<IBDActionObj> selectTargets) {
            var results = new List<List<BDBaseActionResult>>();

            foreach (var skillData in skillDatas) {
                switch (skillData.Type) {
                    case ActionType.Active:
                        var active = CreateMainSkill(skillData.Id, self);
                        if (active.IsEnough()) {
                            // 有指定對象時對該對象使用
                            if (selectTargets.Count > 0) {                                
                                results.Add(active.RunActionForSelect(selectTargets));
                            } else {                                
                                results.Add(active.RunAction());
                            }
                        }
                        break;

                    default:
                        DebugEx.LogWarning("主動技內有不符合的模式 : ", skillData.Type);
                        break;
                }
            }

            // 統一資料改變
            foreach (var result in results) {
                // Results are run in skill order and then target order, all only after the loop
                // above has finished its condition checks.
                foreach (var r in result) {
                    r.Run();
                }
            }

            return results;
        }
    }
}
