/*
 * Base for battle message views, giving each subclass the shared battle controller and battle data
 * singletons plus coroutine hooks. By default Show activates the GameObject, Hide deactivates it,
 * and Initial and Delect do nothing; subclasses override Show and Hide to add content, sound or
 * timed self-destruction.
 */
using System.Collections;
using Battle.Data;
using UnityEngine;

namespace Battle.View
{
    /// <summary>
    /// 戰鬥訊息父類別
    /// </summary>
    public abstract class BVBaseMsg : MonoBehaviour
    {
        /// <summary>
        /// Read on every access, so it returns the current BVController.Instance.
        /// </summary>
        public BVController BController
        {
            get { return BVController.Instance; }
        }

        public BattleDataV2 BData
        {
            get { return BattleDataV2.Instance; }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <returns></returns>
        public virtual IEnumerator Initial()
        {
            yield break;
        }

        /// <summary>
        /// 解構
        /// </summary>
        public virtual void Delect()
        {

        }

        /// <summary>
        /// 顯示
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public virtual IEnumerator Show(object[] param = null)
        {
            gameObject.SetActive(true);
            yield break;
        }

        /// <summary>
        /// 隱藏
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public virtual IEnumerator Hide(object[] param = null)
        {
            gameObject.SetActive(false);
            yield break;
        }
    }
}
