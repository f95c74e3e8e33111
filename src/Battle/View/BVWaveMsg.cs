/*
 * Shows the wave text passed as the first Show parameter, which must be a string, for 0.6 s. It
 * then deactivates the object rather than destroying it, so it can be shown again.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Battle.View
{
    public class BVWaveMsg : BVBaseMsg
    {
        [HeavyDutyInspector.Comment("波數", HeavyDutyInspector.CommentType.Info)]
        public Text UIWave;

        public override IEnumerator Show(object[] param = null)
        {
            UIWave.text = (string)param[0];
            this.gameObject.SetActive(true);
            yield return new WaitForSeconds(0.6f);
            this.gameObject.SetActive(false);
        }
    }
}
