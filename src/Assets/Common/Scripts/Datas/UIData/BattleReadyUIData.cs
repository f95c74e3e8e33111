
/*
 * Holds the stage-ready screen state: current tab, friend sort option, friend list, chosen stage
 * data and the screen it was opened from. The NowUIType setter is sticky. Once the tab is
 * NoFriend, later assignments are ignored until ResetType writes the backing field directly.
 */
namespace Assets.Common.Scripts.Datas.UIData
{
    /// <summary>
    /// 關卡出戰UI資料
    /// </summary>
    public class BattleReadyUIData : BaseUIData
    {
        /// <summary>
        /// 現在UI種類
        /// </summary>
        private BattleReadyUIType _nowUIType;

        /// <summary>
        /// 好友排序選項
        /// </summary>
        public SortData _sortFriendData;

        /// <summary>
        /// 關卡出戰UI資料
        /// </summary>
        public BattleReadyUIData()
        {
            NowUIType = BattleReadyUIType.Friend;
            // The friend list is sorted by F_SCORE, with the sort's boolean option off.
            _sortFriendData = new SortData(SelectSort.F_SCORE, false);
        }

        /// <summary>
        /// 取得現在UI種類
        /// </summary>
        public BattleReadyUIType NowUIType
        {
            get
            {
                return _nowUIType;
            }
            set
            {
                // Once the tab is NoFriend, later sets are ignored; for example, setting Friend
                // afterwards leaves it at NoFriend.
                if (_nowUIType == BattleReadyUIType.NoFriend)
                {
                    return;
                }

                _nowUIType = value;
            }
        }

        /// <summary>
        /// 好友資料
        /// </summary>
        public FriendData FriendDatas { get; set; }

        /// <summary>
        /// 關卡出戰選擇資料
        /// </summary>
        public BattleSelectData SelectData { get; set; }

        /// <summary>
        /// 來源sid
        /// </summary>
        public SID FromSid { get; set; }


        /// <summary>
        /// 設定來源資料與選擇關卡資料
        /// </summary>
        public void SetFromAndSelectData(SID sid, BattleSelectData selectData)
        {
            // Both values are set in one call, so the stored stage choice always belongs to the
            // stored source screen.
            FromSid = sid;
            SelectData = selectData;
        }

        /// <summary>
        /// 重置UI種類
        /// </summary>
        public void ResetType()
        {
            FriendDatas = null;
            // The field is written directly because the property setter would refuse to leave
            // NoFriend.
            _nowUIType = BattleReadyUIType.Friend;            
        }
    }
}
