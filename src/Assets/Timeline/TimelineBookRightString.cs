/*
 * Right page for a map without a story: shows the map's configured start message for the map id in
 * Data[0].
 */
using UnityEngine;
using UnityEngine.UI;
using Common.Settings;

namespace Assets.Timeline
{
    public class TimelineBookRightString : TimelineBookRightPageBase
    {
        public Text TxDetail;

        public override void UpdateUI(TimelineEventItemInfo info)
        {
            int mapId = info.Data[0];
            TxDetail.text = PBSettingsV3.Map[mapId].StartMsg;
        }
    }
}
