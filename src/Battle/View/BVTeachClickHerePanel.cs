/*
 * Tutorial panel that points a finger at a target rectangle and places a click area over it.
 * Clicking runs the optional callback, then clears the panel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using HeavyDutyInspector;

namespace Battle.View
{
    public class BVTeachClickHerePanel : BVBaseTeachPanel
    {
        /// <summary>
        /// 按鈕事件範圍
        /// </summary>
        [Comment("按鈕事件範圍", CommentType.Info)]
        public RectTransform EventRect;

        private Action _callback;

        public BVTeachClickHerePanel()
        {

        }

        private void Init(RectTransform target, Action callback)
        {
            _callback = callback;

            if (target != null)
            {
                // The target's world x and y are used as local positions for both the finger and
                // EventRect, and EventRect takes the target's size. With a null target neither is
                // placed.
                TunchHereFinger.Create(gameObject, new Vector3(target.position.x, target.position.y), FingerDirection.RD);
                EventRect.transform.localPosition = new Vector3(target.position.x, target.position.y);
                EventRect.sizeDelta = target.sizeDelta;
            }
        }

        /// <summary>
        /// 添加物件
        /// </summary>
        /// <param name="parent"></param>
        /// <returns></returns>
        public static GameObject Create(GameObject parent, RectTransform target, Action callback = null)
        {
            GameObject go = Resources.Load("Battle/Teach/BVTeachClickHerePanel", typeof(GameObject)) as GameObject;
            GameObject instance = parent.ExAddChild(go);
            instance.transform.GetComponent<BVTeachClickHerePanel>().Init(target, callback);
            return instance;
        }

        /// <summary>
        /// The callback runs before OnClear, so it still sees the panel present.
        /// </summary>
        public void OnClick()
        {
            if (_callback != null)
            {
                _callback();
            }
            OnClear();
        }
    }
}
