/*
 * Base component for teaching panels: on wake it sets every child Image to a color built from four
 * zeros, and clearing destroys its whole GameObject.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Battle.View
{
    public class BVBaseTeachPanel : MonoBehaviour
    {
        protected BVController BController { get { return BVController.Instance; } }

        protected virtual void Awake()
        {
            // Finds Images on this object and its active descendants.
            Image[] imgs = GetComponentsInChildren<Image>();
            foreach (Image img in imgs)
            {
                img.color = ColorEx.GetColorFromRGB(0, 0, 0, 0);
            }
        }
        public virtual void OnClear()
        {
            Destroy(gameObject);
        }
    }
}
