using System;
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

        /// <summary>
        /// Runs the routines on this stage, at most maxCount at a time, and ends when all have ended.
        /// </summary>
        protected IEnumerator MultipleCoroutine(int maxCount, params IEnumerator[] routines)
        {
            int next = 0;
            int running = 0;
            while (next < routines.Length || running > 0)
            {
                while (running < maxCount && next < routines.Length)
                {
                    running++;
                    StartCoroutine(RunThen(routines[next++], () => running--));
                }
                yield return null;
            }
        }

        private IEnumerator RunThen(IEnumerator routine, Action done)
        {
            yield return StartCoroutine(routine);
            done();
        }
    }
}
