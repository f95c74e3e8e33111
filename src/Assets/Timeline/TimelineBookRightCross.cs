/*
 * Ladder award page: shows the ladder area name for Data[1] and the rank from Data[2].
 */
using UnityEngine;
using Common.Settings;
using UnityEngine.UI;

namespace Assets.Timeline
{
    public class TimelineBookRightCross : TimelineBookRightPageBase
    {
        public Text CrossTitle;
        public Text CrossNo;
        public Image Icon;


        public override void UpdateUI(TimelineEventItemInfo info)
        {
            CrossTitle.text = PBSettingsV3.Cross[(int)info.Data[1]].AreaLadderName;
            //2 , 0 ，-1
            int data = info.Data[2];

            // A rank of 0 shows the not-ranked message; any other value, negative included, is
            // formatted into the ranking string.
            if (data == 0)
            {
                //爵位未入榜
                CrossNo.text = PBSettingsV3.String[1822].Msg;
            }
            else
            {
                CrossNo.text = string.Format(PBSettingsV3.String[1829].Msg, info.Data[2]);
            }
        }
    }
}
