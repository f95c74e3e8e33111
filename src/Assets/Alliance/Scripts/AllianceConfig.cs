using Assets.Common.Scripts.Datas.UIData;
using Common.Data;

namespace Assets.Alliance.Scripts
{
    /// <summary>
    /// 聯盟共用設定
    /// </summary>
    public static class AllianceConfig
    {
        /// <summary>
        /// 聯盟列表每頁筆數; a page shorter than this is the last one.
        /// </summary>
        public const int SINGLE_LIST_NUMS = 50;

        /// <summary>
        /// 聯盟成員人數上限
        /// </summary>
        public const int LimitNumStr = 50;

        public static AllianceUIData ThisUIData
        {
            get { return PBDatas.UIDatas.UI(SID.AllianceController) as AllianceUIData; }
        }

        /// <summary>
        /// 徽章圖片路徑
        /// </summary>
        public static string BadgePath(int badgeId)
        {
            return string.Format("images/Alliance/Badge/badge_{0}.png", badgeId);
        }
    }
}
