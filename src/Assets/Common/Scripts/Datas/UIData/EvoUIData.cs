/*
 * Evolution screen state: a star-sorted filter, the target card id and the scroll position.
 */
using UnityEngine;

namespace Assets.Common.Scripts.Datas.UIData
{
    public class EvoUIData : BaseUIData
    {
        public EvoUIData()
        {
            this.FilterData = new SortData(SelectSort.STAR, false);
        }

        public SortData FilterData { get; set; }
        /// <summary>
        /// 進化成哪張卡
        /// </summary>
        public string EvoPid { get; set; }

        /// <summary>
        /// Resets only EvoPid; the filter and scroll values are kept.
        /// </summary>
        public override void clear()
        {
            this.EvoPid = string.Empty;
        }

        public int ScrollIndex { get; set; }

        public int ItemIndexOffset { get; set; }
    }
}
