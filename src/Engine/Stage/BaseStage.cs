using System.Collections;
using UnityEngine;

namespace Engine.Stage
{
    /// <summary>
    /// A page that StageManager registers by SID. AwakeStage runs once when it is registered,
    /// ShowStage each time it is shown, EndStage before it is dropped.
    /// </summary>
    public abstract class BaseStage : MonoBehaviour
    {
        protected BaseStage()
        {
        }

        public virtual void AwakeStage()
        {
        }

        public virtual IEnumerator ShowStage(SID fromSid, params object[] param)
        {
            gameObject.SetActive(true);
            yield break;
        }

        public virtual IEnumerator HideStage()
        {
            gameObject.SetActive(false);
            yield break;
        }

        public virtual void EndStage()
        {
        }

        /// <summary>
        /// Runs when the player comes back to this stage; by default it is shown again.
        /// </summary>
        public virtual IEnumerator RestoreStage(SID fromSid, params object[] param)
        {
            return ShowStage(fromSid, param);
        }
    }
}
