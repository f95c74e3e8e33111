using Battle.Data;
using UnityEngine;

namespace Battle.View
{
    /// <summary>
    /// 戰鬥道具顯示
    /// </summary>
    public abstract class BVBaseInfoMsg : MonoBehaviour
    {
        /// <summary>
        /// 戰鬥控制器
        /// </summary>
        public BVController BController
        {
            // Both properties read the singletons on every access; nothing is cached here.
            get { return BVController.Instance; }
        }

        /// <summary>
        /// 戰鬥資料
        /// </summary>
        public BattleDataV2 BData
        {
            get { return BattleDataV2.Instance; }
        }

        /// <summary>
        /// 初始化(共用)
        /// </summary>
        public virtual void Initial()
        {

        }

        /// <summary>
        /// 顯示提示訊息
        /// </summary>
        /// <param name="param"></param>
        public virtual void Show(object[] param = null)
        {

        }
    }
}
