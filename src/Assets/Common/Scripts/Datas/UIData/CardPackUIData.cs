/*
 * Tracks the card packs on sale and a server-driven refresh countdown. CountUpdateTime starts a
 * one-second TimerEx tick that lowers NextUpdateTime and calls UpdateData after it reaches zero.
 * UpdateData stops that tick, zeroes the countdown and sets UpdataFlag. If the card-pack screen is
 * the current sub-UI, it asks that screen to refetch the shelves; otherwise it clears the list and
 * each pack's timer. The constructor runs UpdateData once, so building this object already looks
 * at the current stage.
 */
using System.Collections.Generic;
using Common.Event;

namespace Assets.Common.Scripts.Datas.UIData
{
    /// <summary>
    /// 卡包UI資料
    /// </summary>
    public class CardPackUIData : BaseUIData
    {
    
        /// <summary>
        /// 保留測試資料
        /// </summary>
        public Json _tempData;

        /// <summary>
        ///  <para>效果：倒數計時</para>
        ///  <para>單位：秒</para>
        ///  <para>預設：0表示隨時可更新資料，若從server取回大於0的數字，依據數字倒數</para>
        /// </summary>
        private int _nextTime;

        /// <summary>
        /// 上架中的卡包清單
        /// </summary>
        private IList<global::Common.Mall.MallDB> _cardPackList;

        /// <summary>
        /// 卡包UI資料
        /// </summary>
        public CardPackUIData()
        {
            Event = new CardPackEvent();
            // Construction runs one refresh pass at once: the countdown is zeroed, UpdataFlag is
            // set, and the list is refetched or cleared depending on the current sub-UI.
            UpdateData();
            AppInit();
        }

        /// <summary>
        /// UI事件
        /// </summary>
        public CardPackEvent Event { get; private set; }

        /// <summary>
        /// 程式進入背景
        /// </summary>
        protected override void WhenAppPasue()
        {
        }

        /// <summary>
        /// 臨時資料，提供取得server資料
        /// </summary>
        public Json TempData
        {
            get
            {
                return _tempData;
            }
        }

        /// <summary>
        /// <para>更新卡包資料</para>
        /// <para>條件：離開抽卡界面或允許更新資料時</para>
        /// <para>動作：清除已下架的卡包資料</para>
        /// </summary>
        private void UpdateData()
        {
            // Any countdown tick registered for this object is removed first, so the refresh does
            // not fire again on the next tick.
            TimerEx.RemoveTimer(this);
            NextUpdateTime = 0;
            UpdataFlag = true;
            // 取得卡包界面
            if (PBStage.SubUISID == SID.CardPackController)
            {
                // 取得GameObject
                CardPackMain stage = (CardPackMain)Engine.Stage.StageManager.GetStage(SID.CardPackController);
                // The refetch coroutine starts only when the stage lookup returns a usable object;
                // otherwise nothing is requested and the list is kept.
                if (stage)
                {
                    // 呼叫卡包相關Api
                    CoroutineV2.StartCoroutine(stage.GetShelvesPackForUpdate());
                }
            }
            else
            {
                // 清除卡包資訊(當離開抽卡室)
                ClearCardPackList();
            }
        }

        /// <summary>
        /// 設定：下次更新時間
        /// </summary>
        private int NextUpdateTime
        {
            get
            {
                return _nextTime;
            }
            set
            {
                _nextTime = value;
            }
        }

        /// <summary>
        /// <para>倒數計時</para>
        /// <para>到時自動呼叫UpdateData()</para>
        /// </summary>
        public void CountUpdateTime(int next)
        {
            if (next > 0)
            {
                NextUpdateTime = next;
                // For next = 3, the ticks go 3→2, 2→1, 1→0, and the fourth tick calls UpdateData,
                // which removes this timer; the refresh comes about four seconds after the call.
                TimerEx.OnTimer(this, 1F, (x) =>
                {
                    if (NextUpdateTime > 0)
                    {
                        NextUpdateTime--;
                    }
                    else
                    {
                        // 更新資料
                        UpdateData();
                    }
                });
            }
            else
            {
                // A value of zero or less means the data may refresh now, so the update runs at
                // once without a timer.
                UpdateData();
            }
        }

        /// <summary>
        /// 提供更新卡包狀態，可以讓卡片剩餘時間更正確
        /// </summary>
        public bool UpdataFlag
        {
            get;
            set;
        }

        /// <summary>
        /// 有幾個在場上
        /// </summary>
        public int CardPackListCount
        {
            get
            {
                // The CardPackList getter creates the list on first use, so this count is 0, never
                // a null error, before any data arrives.
                return CardPackList.Count;
            }
        }

        /// <summary>
        /// <para>場上的卡包狀態</para>
        /// <para>資料內容：從Server獲取</para>
        /// <para>內部資料：購買數量、剩餘秒數、卡包預覽圖</para>
        /// <para>計時：透過TimerEx按每秒減少剩餘時間計算更新</para>
        /// </summary>
        public IList<global::Common.Mall.MallDB> CardPackList
        {
            get
            {
                if (_cardPackList == null)
                {
                    _cardPackList = new List<global::Common.Mall.MallDB>();
                }

                return _cardPackList;
            }
        }

        /// <summary>
        /// 檢查是否有已下架的
        /// </summary>
        public void CheckShelvesCardPack()
        {
            // Entries are visited from last to first (index count-1-i), so removing one does not
            // shift entries not yet checked; with 3 packs, indices 2, 1 and 0 are visited.
            int count = CardPackList.Count;
            global::Common.Mall.MallDB temp;
            for (int i = 0; i < count; i++)
            {
                int end = count - i;
                temp = CardPackList[end - 1];
                if (temp.IsShelves)
                {
                    CardPackList.Remove(temp);
                }
            }
        }

        /// <summary>
        /// 清除卡包資訊
        /// </summary>
        public void ClearCardPackList()
        {
            // Each pack's own timer is stopped before the list is emptied, so no pack keeps
            // counting after it leaves the list.
            foreach (var item in CardPackList)
            {
                item.RemoveTimer();
            }

            CardPackList.Clear();
        }

        /// <summary>
        /// 硬體回傳
        /// </summary>
        public override void clear()
        {
            // A hardware back press runs a full refresh pass before the UI callbacks are dropped.
            UpdateData();
            Event.RemoveAllCallbacks();
        }
    }
}
