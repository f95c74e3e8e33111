/*
 * UI data that adds one settable sort setting to its base type.
 */
using UnityEngine;

namespace Assets.Common.Scripts.Datas.UIData
{
    public class PlayerListUIData : BaseUIData
    {
        public PlayerListUIData()
        {
            // Starts at STAR with false before anything else assigns it.
            FilterData = new SortData(SelectSort.STAR, false);
        }

        public SortData        FilterData    { get; set; }
    }
}
