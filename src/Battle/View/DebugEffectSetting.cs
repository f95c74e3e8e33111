/*
 * Holds Inspector-editable switches for testing battle effects: hurt effect and trail kinds and
 * their attributes, a set of effect prefabs, and percentage and active-id overrides. Any code can
 * reach the settings through the static USE property. Each instance registers itself in Awake, so
 * the most recently awoken one wins. USE is null until some instance has run Awake.
 */
using HeavyDutyInspector;
using UnityEngine;

namespace Battle.View
{
    public class DebugEffectSetting : MonoBehaviour
    {
        /// <summary>實體</summary>
        private static DebugEffectSetting _instance;

        /// <summary>是否開啟</summary>
        [Comment("是否開啟技能測試", CommentType.Info)]
        public bool IsOpen;

        /// <summary>種類</summary>
        [Comment("受傷特效種類", CommentType.Info)]
        public EffectHurtKind HurtKind;
        
        /// <summary>種類 拖尾Id</summary>
        [Comment("受傷拖尾種類ID", CommentType.Info)]
        public int TrailKind;
        /// <summary>miss特效</summary>
        [Comment("Miss特效 (舊)", CommentType.Info)]
        public GameObject MissEffect;

        /// <summary>反擊特效</summary>
        [Comment("反擊特效 (舊)", CommentType.Info)]
        public GameObject StrikeBackEffect;

        /// <summary>我方攻擊特效</summary>
        [Comment("我方攻擊特效 (舊)", CommentType.Info)]
        public GameObject MyAttackEffect;

        /// <summary>敵方攻擊特效</summary>
        [Comment("敵方攻擊特效 (舊)", CommentType.Info)]
        public GameObject EnemyAttackEffect;

        /// <summary>我方被攻擊特效</summary>
        [Comment("我方被攻擊特效 (舊)", CommentType.Info)]
        public GameObject MyHurtEffect;

        /// <summary>敵方被攻擊特效</summary>
        [Comment("敵方被攻擊特效 (舊)", CommentType.Info)]
        public GameObject EnemyHurtEffect;

        /// <summary>我方賦予buffer特效</summary>
        [Comment("我方賦予Buffer特效 (舊)", CommentType.Info)]
        public GameObject MyAddBufferEffect;

        /// <summary>敵方賦予buffer特效</summary>
        [Comment("敵方賦予Buffer特效 (舊)", CommentType.Info)]
        public GameObject EnemyAddBufferEffect;
        
        /// <summary>受傷特效的屬性</summary>
        [Comment("受傷特效屬性", CommentType.Info)]
        public PlayerAttribute HurtAttribute = PlayerAttribute.Blue;
        
        /// <summary>受傷 拖尾屬性</summary>
        [Comment("受傷拖尾屬性", CommentType.Info)]
        public PlayerAttribute TrailAttribute = PlayerAttribute.Blue;
        
        /// <summary>雙方Critical</summary>
        [Comment("敵我Critical機率% (舊)", CommentType.Info)]
        public int AllCritical = -1;

        /// <summary>雙方Miss</summary>
        [Comment("敵我Miss機率% (舊)", CommentType.Info)]
        public int AllMiss = -1;

        /// <summary>雙方反擊機率</summary>
        [Comment("敵我反擊機率% (舊)", CommentType.Info)]
        public int AllStrikeBack = -1;

        /// <summary>雙方攻擊時賦予Buffer</summary>
        [Comment("敵我攻擊後賦予Buffer機率% (舊)", CommentType.Info)]
        public int AllAddBuffer = -1;

        /// <summary>我方普通攻擊的編號</summary>
        [Comment("我方普攻編號(active id) (舊)", CommentType.Info)]
        public int MyNormalActive = -1;

        /// <summary>敵方普通攻擊的編號</summary>
        [Comment("敵方普攻編號(active id) (舊)", CommentType.Info)]
        public int EnemyNormalActive = -1;
        
        /// <summary>實體</summary>
        public static DebugEffectSetting USE => _instance;

        #region -----↓↓↓↓ Unity 介面 ↓↓↓↓-----
        private void Awake()
        {
            // A later instance replaces an earlier one here. Destroying an instance does not clear
            // the reference.
            _instance = this;
        }        
        #endregion
    }
}
