// Stand-in for UnityEngine.UI.ScrollRect: the scroll position is the content's place in the viewport,
// read and set with plain rect arithmetic (content a child of the viewport, no rotation or scale).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        [SerializeField]
        private RectTransform m_Content;

        [SerializeField]
        private RectTransform m_Viewport;

        /// <summary>
        /// A scrollbar only follows the content here; moving the bar never scrolls the content,
        /// unlike Unity, which listens to the bars' onValueChanged.
        /// </summary>
        [SerializeField]
        private Scrollbar m_HorizontalScrollbar;

        [SerializeField]
        private Scrollbar m_VerticalScrollbar;

        [SerializeField]
        private ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

        public RectTransform content
        {
            get { return m_Content; }
            set { m_Content = value; }
        }

        public bool horizontal { get; set; } = true;

        public bool vertical { get; set; } = true;

        public Vector2 velocity { get; set; }

        public Scrollbar horizontalScrollbar
        {
            get { return m_HorizontalScrollbar; }
            set { m_HorizontalScrollbar = value; }
        }

        public Scrollbar verticalScrollbar
        {
            get { return m_VerticalScrollbar; }
            set { m_VerticalScrollbar = value; }
        }

        public ScrollRectEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        protected RectTransform viewRect
        {
            get { return m_Viewport != null ? m_Viewport : transform as RectTransform; }
        }

        public Vector2 normalizedPosition
        {
            get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
            set
            {
                SetNormalizedPosition(value.x, 0);
                SetNormalizedPosition(value.y, 1);
            }
        }

        public float horizontalNormalizedPosition
        {
            get { return GetNormalizedPosition(0); }
            set { SetNormalizedPosition(value, 0); }
        }

        public float verticalNormalizedPosition
        {
            get { return GetNormalizedPosition(1); }
            set { SetNormalizedPosition(value, 1); }
        }

        public virtual void StopMovement()
        {
            velocity = new Vector2(0f, 0f);
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            velocity = new Vector2(0f, 0f);
        }

        // The content follows the pointer along the axes that scroll.
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || m_Content == null)
            {
                return;
            }
            // The pointer's delta is added straight to the content, with no clamping or elastic
            // limit at the content's edges as Unity's movement types give.
            Vector3 p = m_Content.localPosition;
            if (horizontal)
            {
                p.x += eventData.delta.x;
            }
            if (vertical)
            {
                p.y += eventData.delta.y;
            }
            MoveContent(p);
        }

        /// <summary>
        /// Nothing follows a drag: velocity is never applied or decayed, so there is no inertia as
        /// in Unity.
        /// </summary>
        public virtual void OnEndDrag(PointerEventData eventData)
        {
        }

        // 0: the content's start (left, bottom) at the view's start; 1: its end at the view's end.
        private float GetNormalizedPosition(int axis)
        {
            float viewMin, viewSize, contentMin, contentSize;
            if (!GetBounds(axis, out viewMin, out viewSize, out contentMin, out contentSize))
            {
                return 0f;
            }
            float hidden = contentSize - viewSize;
            if (hidden <= 0f)
            {
                return viewMin > contentMin ? 1f : 0f;
            }
            return (viewMin - contentMin) / hidden;
        }

        private void SetNormalizedPosition(float value, int axis)
        {
            float viewMin, viewSize, contentMin, contentSize;
            if (!GetBounds(axis, out viewMin, out viewSize, out contentMin, out contentSize))
            {
                return;
            }
            float offset = viewMin - value * (contentSize - viewSize) - contentMin;
            Vector3 p = m_Content.localPosition;
            if (axis == 0)
            {
                p.x += offset;
            }
            else
            {
                p.y += offset;
            }
            velocity = new Vector2(0f, 0f);
            MoveContent(p);
        }

        private bool GetBounds(int axis, out float viewMin, out float viewSize, out float contentMin, out float contentSize)
        {
            viewMin = viewSize = contentMin = contentSize = 0f;
            RectTransform view = viewRect;
            if (m_Content == null || view == null)
            {
                return false;
            }
            Rect v = view.rect;
            Rect c = m_Content.rect;
            Vector3 p = m_Content.localPosition;
            viewMin = axis == 0 ? v.x : v.y;
            viewSize = axis == 0 ? v.width : v.height;
            contentMin = axis == 0 ? p.x + c.x : p.y + c.y;
            contentSize = axis == 0 ? c.width : c.height;
            return true;
        }

        // A move updates the scrollbars and fires onValueChanged.
        private void MoveContent(Vector3 position)
        {
            Vector3 old = m_Content.localPosition;
            if (old.x == position.x && old.y == position.y)
            {
                return;
            }
            m_Content.localPosition = position;
            Vector2 normalized = normalizedPosition;
            if (m_HorizontalScrollbar != null)
            {
                m_HorizontalScrollbar.value = normalized.x;
            }
            if (m_VerticalScrollbar != null)
            {
                m_VerticalScrollbar.value = normalized.y;
            }
            m_OnValueChanged.Invoke(normalized);
        }
    }
}
