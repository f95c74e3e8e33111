// Stand-in for the layout part of UnityEngine.UI. No layout pass runs: the components keep their settings,
// and LayoutUtility reads a preferred size from them.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class LayoutElement : UIBehaviour
    {
        public bool ignoreLayout { get; set; }

        // -1: not set.
        public float minHeight { get; set; } = -1f;

        public float preferredWidth { get; set; } = -1f;

        public float preferredHeight { get; set; } = -1f;
    }

    public abstract class LayoutGroup : UIBehaviour
    {
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing { get; set; }
    }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }

    public class GridLayoutGroup : LayoutGroup
    {
        public enum Constraint
        {
            Flexible = 0,
            FixedColumnCount = 1,
            FixedRowCount = 2
        }

        public Vector2 cellSize { get; set; } = new Vector2(100f, 100f);

        public Vector2 spacing { get; set; }

        public Constraint constraint { get; set; }
    }

    public static class LayoutUtility
    {
        // An enabled LayoutElement's preferred height (at least its min height) comes first, then a Text's
        // estimate; with neither, the rect's own height stands in for the content that isn't laid out here.
        public static float GetPreferredHeight(RectTransform rect)
        {
            LayoutElement element = rect.GetComponent<LayoutElement>();
            if (element != null && element.enabled && !element.ignoreLayout && element.preferredHeight >= 0f)
            {
                return element.preferredHeight > element.minHeight ? element.preferredHeight : element.minHeight;
            }
            Text text = rect.GetComponent<Text>();
            if (text != null && text.enabled)
            {
                return text.preferredHeight;
            }
            return rect.rect.height;
        }
    }
}
