/*
 * Base for battle track entries: each subclass records a battle step as Json in Data, and Show
 * returns a coroutine that replays it through the view controller singleton.
 */
using Battle.Data;
using Battle.View;
using System.Collections;

namespace Battle
{
    /// <summary>
    /// 戰鬥軌跡
    /// </summary>
    public abstract class BTrack
    {
        protected BattleDataV2 BData { get { return BattleDataV2.Instance; } }

        protected BVController BController { get { return BVController.Instance; } }

        /// <summary>
        /// 最原始的軌跡狀態資料
        /// </summary>
        public Json Data { get; protected set; }

        public override string ToString()
        {
            return "未定義的狀態";
        }

        /// <summary>
        /// 讓這個軌跡演出
        /// </summary>
        public virtual IEnumerator Show()
        {
            // Ends at once, so a subclass without an override plays nothing.
            yield break;
        }
    }
}
