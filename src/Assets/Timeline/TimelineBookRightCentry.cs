/*
 * Century event page: builds a resource folder path and looks up the configured file name for the
 * event id in Data[0].
 */
using UnityEngine;
using UnityEngine.UI;
using Common.Settings;

namespace Assets.Timeline
{
    public class TimelineBookRightCentry : TimelineBookRightPageBase
    {
        public RawImage AD;

        public override void UpdateUI(TimelineEventItemInfo info)
        {
            //世紀大事
            int Id = (int)info.Data[0];

            var resPath = "images/Timelne/AD/";
            var fileName = PBSettingsV3.Timeline[Id].FileName;
        }
    }
}
