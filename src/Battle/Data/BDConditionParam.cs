namespace Battle.Data {
    /// <summary>
    /// 執行條件時的參數搜集物件
    /// </summary>
    public class BDConditionParam {
        /// <summary>
        /// Every field starts neutral: no attribute, zero attack and restore, no crit, so callers
        /// only set what their case needs.
        /// </summary>
        public BDConditionParam(IBDActionObj target) {
            Target = target;
            AttackAttribute = PlayerAttribute.Nil;
            AttackValue = 0;
            RestoreValue = 0;
            IsCrit = false;
        }

        /// <summary>
        /// 表示這次條件所判斷的對象是誰
        /// </summary>
        public IBDActionObj Target { get; private set; }
        /// <summary>
        /// 攻擊的屬性類型.
        /// </summary>
        public PlayerAttribute AttackAttribute { get; set; }
        /// <summary>
        /// 攻擊的數值.
        /// </summary>
        public int AttackValue { get; set; }
        /// <summary>
        /// 恢復的數值.
        /// </summary>
        public int RestoreValue { get; set; }
        
        /// <summary>
        /// Only the Attack factory sets this; Restore and Default leave it false.
        /// </summary>
        public bool IsCrit { get; set; }

        /// <summary>
        /// 產生 「攻擊」 時的參數搜集物件.
        /// </summary>
        /// <param name="target">目標物件.</param>
        /// <param name="attackAttribute">攻擊屬性.</param>
        /// <param name="value">攻擊數值.</param>
        /// <param name="isCrit">是否有產生會心一擊.</param>
        public static BDConditionParam Attack(IBDActionObj target, 
            PlayerAttribute attackAttribute, int value = 0, 
            bool isCrit = false) {
            // Attack leaves RestoreValue at zero, so one object never carries both an attack and a
            // restore value.
            var param = new BDConditionParam(target) {
                AttackAttribute = attackAttribute,
                AttackValue = value,
                IsCrit = isCrit,
            };

            return param;
        }

        /// <summary>
        /// 產生  「恢復」 時的參數搜集物件.
        /// </summary>
        /// <param name="target">目標物件</param>
        /// <param name="value">恢復數值.</param>
        public static BDConditionParam Restore(IBDActionObj target, 
            int value = 0) {
            // AttackAttribute stays Nil and AttackValue stays zero here, which marks this as a
            // restore rather than an attack.
            var param = new BDConditionParam(target) {
                RestoreValue = value,
            };

            return param;
        }

        /// <summary>
        /// 產生預設的參數搜集物件.
        /// </summary>
        /// <param name="target">目標物件</param>
        public static BDConditionParam Default(IBDActionObj target) {
            // Carries only the target; used when an action runs against a chosen target with no
            // incoming hit or heal to report.
            return new BDConditionParam(target);
        }
    }
}
