/*
 * Abstract base for a skill owned by one action object. It holds the action, condition and target
 * table ids, which subclasses set. GetTargets resolves the target id relative to the owner through
 * the target selector, and Describe joins the three ids into one readable line.
 */
using System.Collections.Generic;
using Common.Settings;

namespace Battle.Data
{
    public abstract class BDBaseSkill
    {
        public BDBaseSkill(IBDActionObj self)
        {
            Self = self;
        }


        protected BattleDataV2 BData { get { return BattleDataV2.Instance; } }

        /// <summary>
        /// 技能 類型
        /// </summary>
        public virtual ActionType BaseType
        {
            // Subclasses override this, and the base reports no type.
            get { return ActionType.Nil; }
        }

        /// <summary>
        /// 發動者
        /// </summary>
        public IBDActionObj Self { get; private set; }

        /// <summary>
        /// 動作編號
        /// </summary>
        public int ActionId { get; protected set; }
        /// <summary>
        /// 條件編號
        /// </summary>
        public int ConditionFormId { get; protected set; }
        /// <summary>
        /// 對象編號
        /// </summary>
        public int TargetId { get; protected set; }

        /// <summary>
        /// 取得目標格子對象
        /// </summary>
        /// <returns></returns>
        public List<IBDActionObj> GetTargets()
        {
            // The selector is obtained with the battle's shared random source, so any random
            // choice of targets draws from it.
            return BDTarget.Instance(BData.Random).GetTargetObjs(TargetId, Self);
        }

        /// <summary>
        /// 技能的直接說明
        /// </summary>
        /// <returns></returns>
        public virtual string Describe()
        {
            return string.Format("動作: [{0}] 條件: [{1}] 目標: [{2}]", BDAction.Describe(ActionId), BDCondition.Describe(ConditionFormId), BDTarget.Describe(TargetId));
        }
    }
}
