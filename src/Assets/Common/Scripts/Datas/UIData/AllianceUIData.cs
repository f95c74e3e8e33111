/*
 * Holds the alliance screens' state as sub-objects (event hub, invite page, user, rank, shrine and
 * chat data), all created in the constructor, so none starts out null. ClearData resets every
 * sub-object except the event hub. ClearTempData resets only the invite page, reset() only returns
 * the shrine view to MAIN, and clear() only drops event callbacks. MainType is not stored; it is
 * read from the global user data each time.
 */
using Assets.Alliance.Scripts.Enums;
using Common.Data;

namespace Assets.Common.Scripts.Datas.UIData
{
    /// <summary>
    /// 聯盟使用資料
    /// </summary>
    public class AllianceUIData : BaseUIData
    {
        /// <summary>
        /// 聯盟事件
        /// </summary>
        public AllianceDataEvent AllianceEvent { get; set; }

        /// <summary>
        /// 猜拳幫頁面
        /// </summary>
        public AlliancePageData InvitePageData { get; set; }

        /// <summary>
        /// 用戶訊息
        /// </summary>
        public AllianceUserData UserDta { get; set; }

        /// <summary>
        /// 聯盟主畫面狀態
        /// </summary>
        public InUIType InAllianceType { set; get; }

        /// <summary>
        /// 聯盟排行榜
        /// </summary>
        public AllianceRankData RankData { get; set; }

        /// <summary>
        /// 聯盟神殿
        /// </summary>
        public AllianceShrineData ShrineData { get; set; }

        //聯盟聊天
        public AllianceChatData ChatData { get; set; }

        public AllianceUIData()
        {
            // The event hub is built here and never rebuilt; clear() only empties its callbacks,
            // so the same instance stays valid for the object's lifetime.
            AllianceEvent = new AllianceDataEvent();
            InvitePageData = new AlliancePageData();
            UserDta = new AllianceUserData();
            // The main alliance screen starts in the LOBBY state.
            InAllianceType = InUIType.LOBBY;
            RankData = new AllianceRankData();
            ShrineData = new AllianceShrineData();
            ChatData = new AllianceChatData();
        }

        /// <summary>
        /// 清除訊息
        /// </summary>
        public void ClearData()
        {
            // These calls rely on the objects built in the constructor; a null assigned through
            // the public setters would make them throw.
            UserDta.ClearData();
            InvitePageData.ResetData();
            RankData.ResetData();
            ShrineData.ResetData();
            ChatData.ResetData();
        }

        /// <summary>
        /// 取得聯盟大類型
        /// </summary>
        public AllianceUIType MainType
        {
            get
            {
                // An AllianceId of 0 means no alliance, and any other value, such as 123, gives
                // Alliance; the check is redone on every read.
                return (PBDatas.UserData.AllianceId != 0) ? AllianceUIType.Alliance : AllianceUIType.NotInAlliance;
            }
        }

        /// <summary>
        /// 重置資料
        /// </summary>
        public override void reset()
        {
            // Only the shrine view is rewound; the user, rank, chat and invite data are kept.
            ShrineData.UIType = ShrineUIType.MAIN;
        }

        /// <summary>
        /// 清除各階段性記錄資料
        /// </summary>
        public void ClearTempData()
        {
            InvitePageData.ResetData();
        }

        /// <summary>
        /// 硬體回傳退出遊戲
        /// </summary>
        public override void clear()
        {
            // Stored data is left alone; only the registered callbacks are removed.
            AllianceEvent.RemoveAllCallbacks();
        }
    }
}
