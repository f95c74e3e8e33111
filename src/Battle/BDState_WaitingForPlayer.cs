/*
 * Waits for the player without changing data. UpdateView is an iterator, so BController.IsTimeOut
 * is checked when the coroutine first steps, not when UpdateView is called. On timeout, it waits
 * for GetBattlePVPCrossResult to record a TimeOut result; otherwise it ends at once.
 */
using System.Collections;

namespace Battle
{
    /// <summary>
    /// 等待玩家操作，檢查戰鬥是否結束。
    /// </summary>
    public class BDState_WaitingForPlayer : BDBaseState
    {
        public BDState_WaitingForPlayer()
        {
        }

        /// <summary>
        /// 更新資料。
        /// </summary>
        /// <param name="param">資料。</param>
        public override void UpdateData(Json param = null)
        {
        }

        /// <summary>
        /// 顯示對話內容。
        /// </summary>
        /// <returns>對話內容。</returns>
        public override string ToString()
        {
            return TipSolor("[等待玩家操作]");
        }

        /// <summary>
        /// 更新表現。
        /// </summary>
        /// <returns>IEnumerator。</returns>
        public override IEnumerator UpdateView()
        {
            // 檢查是否時間到。
            if (BController.IsTimeOut)
            {
                // 寫入戰鬥結果(PVP和PVP-Cross)。
                yield return CoroutineV2.Single(BController.GetBattlePVPCrossResult(BattleResultType.TimeOut)).Start(null);
            }
        }
    }
}
