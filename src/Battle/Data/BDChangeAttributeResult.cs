/*
 * Changes the target's attribute. For action 0, SelectMethodV2.Attribute picks the new attribute
 * from the select type in ParamA, using the caster rather than the target. Run(PlayerAttribute)
 * then applies it through OnChangeAttribute, sets IsWork from that call and stores the attribute.
 */
using System.Collections.Generic;

namespace Battle.Data
{
    /// <summary> 動作 : 修改屬性 </summary>
    public class BDChangeAttributeResult : BDBaseActionResult
    {
        public BDChangeAttributeResult(int id, IBDActionObj selfObj, BDConditionParam param, List<BDPassive> exPassive, bool checkPassive)
            : base(id, selfObj, param, exPassive, checkPassive) { }

        #region 資料區
        /// <summary> 動作種類 </summary>
        public override BattleActionKind Kind { get { return BattleActionKind.ChangeAttribute; } }
        /// <summary> 修改後屬性 </summary>
        public PlayerAttribute Attribute { get; set; }
        #endregion 資料區

        public override void Run()
        {
            var row = Row;
            switch (row.Action)
            {
                default:
                    throw new System.NotSupportedException("尚未定義的回復動作 : " + row.Action);
                case 0:
                    Run(SelectMethodV2.Attribute((SelectAttributeType)row.ParamA, SelfObj));
                    break;
            }
        }

        public void Run(PlayerAttribute attribute)
        {
            // Attribute is stored even when OnChangeAttribute returns false, so read IsWork before
            // relying on it.
            IsWork = TargetObj.OnChangeAttribute(attribute);
            Attribute = attribute;
        }
    }
}
