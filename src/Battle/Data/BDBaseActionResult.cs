/*
 * Common base for battle action results. The constructor stores the caster, the condition param
 * whose Target is the receiver, optional extra passives and the passive-check flag. IsWork starts
 * false until a subclass run sets it. Subclasses override Kind and Run() and read their table row
 * through Row. InsertExPassive queues passives for a timing only when CheckPassive is on.
 */
using System.Collections.Generic;

namespace Battle.Data
{
    /// <summary>
    /// 技能執行結果
    /// </summary>
    public abstract class BDBaseActionResult
    {
        public BDBaseActionResult(int id, IBDActionObj selfObj, BDConditionParam param, List<BDPassive> exPassive, bool checkPassive)
        {
            Id = id;
            SelfObj = selfObj;
            Param = param;
            ExPassive = exPassive;
            CheckPassive = checkPassive;
            IsWork = false;
            IsMainSkill = false;
        }

        #region 取資料區
        /// <summary>
        /// Each read returns the shared BattleDataV2 instance; the result does not keep its own
        /// copy.
        /// </summary>
        public BattleDataV2 BData { get { return BattleDataV2.Instance; } }
        #endregion 取資料區

        #region 連結區
        /// <summary> 動作種類 </summary>
        public virtual BattleActionKind Kind { get { throw new System.NotSupportedException("動作回傳Kind必須被override"); } }

        protected Common.Settings.TablesV3.BattleActionTable.ActionTable.Row Row
        {
            get
            {
                // A negative Id, such as the -1 from BDAddGasResult.Default, means the result was
                // built in code and has no table row. Such a result has to be run through a
                // subclass overload, not Run().
                if (Id < 0)
                    throw new System.NotSupportedException("沒有表資料, 屬於自定義類型技能");
                return Common.Settings.PBSettingsV3.BattleAction.Action[Id];
            }
        }
        /// <summary> 技能表id </summary>
        public int Id { get; private set; }
        /// <summary> 技能施放者 </summary>
        public IBDActionObj SelfObj { get; private set; }
        /// <summary> 受技能者 </summary>
        public IBDActionObj TargetObj { get { return Param.Target; } }
        /// <summary> 受技能者封包結果 </summary>
        public BDConditionParam Param { get; private set; }
        /// <summary> 額外被動列表(除了動作本身帶有的被動之外可附掛的被動) </summary>
        public List<BDPassive> ExPassive { get; set; }
        /// <summary> 是否檢查被動 </summary>
        public bool CheckPassive { get; set; }
        /// <summary> 執行是否成功 </summary>
        public bool IsWork { get; set; }
        /// <summary> 是否為主技能 </summary>
        public bool IsMainSkill { get; set; }
        /// <summary> 特效id </summary>
        public int EffectId { get; set; }
        #endregion 連結區

        /// <summary>
        /// 執行!
        /// </summary>
        public virtual void Run() { }

        /// <summary>
        /// 插入額外被動
        /// </summary>
        public void InsertExPassive(TimingType type, IBDActionObj selfObj, BDConditionParam param)
        {
            // When CheckPassive is false the method does nothing: no extra passives are added and
            // no ready passive group is inserted.
            if (CheckPassive)
            {
                var keys = new List<TimingType>() { type };
                // Extra passives are considered only when the object passed in is this result's
                // caster. Any other object gets only its own ready passive group.
                if (ExPassive != null && selfObj == SelfObj)
                {
                    for (int i = 0, max = ExPassive.Count; i < max; i++)
                    {
                        // Each extra passive whose IsEnough accepts the single timing key is added
                        // to the battle's passive system with the given param.
                        if (ExPassive[i].IsEnough(keys))
                            BData.Passive.AddPassive(ExPassive[i], param);
                    }
                }
                selfObj.InsertReadyPassiveGroup(keys, param);
            }
        }
    }
}
