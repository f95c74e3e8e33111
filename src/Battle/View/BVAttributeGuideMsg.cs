/*
 * Shows the partner attribute guide; the first Show loads the guide prefab from Resources and adds
 * it under AttributePanel, and OnClose hides the object through Hide.
 */
using System.Collections;
using UnityEngine;

namespace Battle.View
{
    /// <summary>
    /// 戰鬥-伙伴屬性提示物件
    /// </summary>
    public class BVAttributeGuideMsg : BVBaseMsg
    {
        [HeavyDutyInspector.Comment("屬性面板")]
        public GameObject AttributePanel;

        private GameObject _attributeGuideMessage;

        public override IEnumerator Show(object[] param = null)
        {
            // The guide is built only once per component; later shows reuse the cached child,
            // since Hide only deactivates this object.
            if (_attributeGuideMessage == null)
            {
                GameObject prefab = Resources.Load("prefabs/Guide/AttributeGuideMessage", typeof(GameObject)) as GameObject;
                _attributeGuideMessage = AttributePanel.ExAddChild(prefab);
            }

            gameObject.SetActive(true);
            yield break;
        }

        public override IEnumerator Hide(object[] param = null)
        {
            gameObject.SetActive(false);
            yield break;
        }

        public void OnClose()
        {
            CoroutineV2.StartCoroutine(Hide());
        }
    }
}
