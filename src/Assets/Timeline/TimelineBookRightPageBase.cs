/*
 * Base class for the right pages: toggles its own GameObject and offers an empty UpdateUI that
 * subclasses override to fill themselves from event data.
 */
using UnityEngine;

namespace Assets.Timeline
{
    public class TimelineBookRightPageBase : MonoBehaviour, ITimelineRightPage
    {

        public void SetActive(bool active)
        {
            this.gameObject.SetActive(active);
        }

        public virtual void UpdateUI(TimelineEventItemInfo info)
        {

        }
    }
}
