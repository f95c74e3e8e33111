/*
 * Vertical form of the looping scroll rect. Item size is preferred height plus spacing, and
 * positions use only the y axis. UpdateItems adds or removes items at either end as the viewport
 * nears or leaves the content edges.
 */
using UnityEngine;

namespace UnityEngine.UI
{
    public class LoopVerticalScrollRect : LoopScrollRect
    {
        public LoopVerticalScrollRect()
        {

        }

        protected override float GetSize(RectTransform item)
        {
            return LayoutUtility.GetPreferredHeight(item) + this.contentSpacing;
        }

        protected override float GetDimension(Vector2 vector)
        {
            return vector.y;
        }

        protected override Vector2 GetVector(float value)
        {
            return new Vector2(0f, value);
        }

        protected override void Awake()
        {
            base.Awake();

            this.directionSign = -1;
            GridLayoutGroup layout = this.content.GetComponent<GridLayoutGroup>();
            // Only a fixed column count grid suits a vertical list. Other constraints are logged
            // as errors, but startup continues.
            if (layout != null && layout.constraint != GridLayoutGroup.Constraint.FixedColumnCount)
            {
                Debug.LogError("[LoopHorizontalScrollRect] unsupported GridLayoutGroup constraint");
            }
        }

        protected override bool UpdateItems(Bounds viewBounds, Bounds contentBounds)
        {
            // Before initialization nothing is added or removed.
            if (!initInStart)
                return false;
            bool changed = false;
            // When the view bottom is within 1 unit of the content bottom, or past it, an item is
            // appended at the end.
            if (viewBounds.min.y < contentBounds.min.y + 1f)
            {
                float size = NewItemAtEnd();
                if (size > 0)
                {
                    if (this.threshold < size)
                    {
                        // The threshold grows to 1.1 times the largest added item: size 100 with
                        // threshold 50 gives 110. A fresh item then never leaves a gap large
                        // enough to be deleted at once.
                        this.threshold = size * 1.1f;
                    }
                    changed = true;
                }
            }
            else if (viewBounds.min.y > contentBounds.min.y + this.threshold)
            {
                // The view bottom sits more than the threshold above the content bottom, so the
                // last item is removed.
                float size = DeleteItemAtEnd();
                if (size > 0)
                    changed = true;
            }
            // The top edge is handled the same way and independently, so one call can change both
            // ends.
            if (viewBounds.max.y > contentBounds.max.y - 1f)
            {
                float size = NewItemAtStart();
                if (size > 0)
                {
                    if (this.threshold < size)
                    {
                        this.threshold = size * 1.1f;
                    }
                    changed = true;
                }
            }
            else if (viewBounds.max.y < contentBounds.max.y - this.threshold)
            {
                float size = DeleteItemAtStart();
                if (size > 0)
                    changed = true;
            }
            return changed;
        }
    }
}
