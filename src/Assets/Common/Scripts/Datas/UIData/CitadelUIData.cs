namespace Assets.Common.Scripts.Datas.UIData
{
    /// <summary>
    /// 要塞UI資料
    /// </summary>
    public class CitadelUIData : BaseUIData
    {
        /// <summary>
        /// 要塞UI資料
        /// </summary>
        public CitadelUIData()
        {
            SaveFlag = false;
            AfterBattleUpdate = new ServerUpdateData();
            // AfterBattleUpdate starts with Tag false. ResetTempData never touches it, so its
            // value survives resets.
            AfterBattleUpdate.Tag = false;
            // The card filter defaults to sorting by star.
            FilterData = new SortData(SelectSort.STAR, false);
        }

        /// <summary>
        /// 測試要塞隊伍
        /// </summary>
        public Json TempDefenseTeamData { get; set; }

        /// <summary>
        /// 是否已儲存
        /// </summary>
        public bool SaveFlag { get; set; }

        /// <summary>
        /// 是否可以更新要塞隊伍
        /// </summary>
        public bool UpdateTeamFlag { get; set; }

        /// <summary>
        /// 指定替換的PID
        /// </summary>
        public string SelectPID { get; set; }

        /// <summary>
        /// 修改前所有裝備的PID
        /// </summary>
        public string BeforeUsedPID { get; set; }

        /// <summary>
        /// 紀錄戰鬥結束前與戰鬥結束後的資料
        /// </summary>
        public ServerUpdateData AfterBattleUpdate { get; set; }

        /// <summary>
        /// 過濾+排序選項
        /// </summary>
        public SortData FilterData { get; set; }


        /// <summary>
        /// 對應到完成要塞設定後要重置的資料
        /// </summary>
        public void ResetTempData()
        {
            // Only the test team and the saved flag are reset. SelectPID, BeforeUsedPID,
            // UpdateTeamFlag and FilterData keep their values.
            TempDefenseTeamData = null;
            SaveFlag = false;	//有更新需要用到旗標
        }
    }
}
