// Stand-in for the project's custom scroll rect (UnityEngine.UI.Custom.ScrollRect) that
// PinchableScrollRect extends: bounds, clamping, normalized positions and wheel scrolling; no drag.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI.Custom
{
    public class ScrollRect : UIBehaviour
    {
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        public RectTransform content;
        public RectTransform viewport;
        public bool horizontal = true;
        public bool vertical = true;
        public float scrollSensitivity = 1f;

        private ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

        // Bounds in the viewport's space: the content's anchor point is the viewport's pivot.
        private Vector2 m_ViewMin;
        private Vector2 m_ViewSize;
        private Vector2 m_ContentMin;
        private Vector2 m_ContentSize;

        public ScrollRectEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        protected RectTransform viewRect { get { return viewport != null ? viewport : transform as RectTransform; } }

        public Vector2 normalizedPosition
        {
            get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
            set
            {
                horizontalNormalizedPosition = value.x;
                verticalNormalizedPosition = value.y;
            }
        }

        /// <summary>0 when the content's left edge is at the view's left edge, 1 at its right edge.</summary>
        public float horizontalNormalizedPosition
        {
            get
            {
                UpdateBounds();
                return Normalized(m_ViewMin.x, m_ViewSize.x, m_ContentMin.x, m_ContentSize.x);
            }
            set
            {
                UpdateBounds();
                MoveContent(new Vector2(m_ViewMin.x - value * (m_ContentSize.x - m_ViewSize.x) - m_ContentMin.x, 0f));
            }
        }

        /// <summary>0 at the bottom of the content, 1 at its top.</summary>
        public float verticalNormalizedPosition
        {
            get
            {
                UpdateBounds();
                return Normalized(m_ViewMin.y, m_ViewSize.y, m_ContentMin.y, m_ContentSize.y);
            }
            set
            {
                UpdateBounds();
                MoveContent(new Vector2(0f, m_ViewMin.y - value * (m_ContentSize.y - m_ViewSize.y) - m_ContentMin.y));
            }
        }

        private static float Normalized(float viewMin, float viewSize, float contentMin, float contentSize)
        {
            if (contentSize <= viewSize)
            {
                return viewMin > contentMin ? 1f : 0f;
            }
            return (viewMin - contentMin) / (contentSize - viewSize);
        }

        private void MoveContent(Vector2 delta)
        {
            if (Mathf.Abs(delta.x) <= 0.01f && Mathf.Abs(delta.y) <= 0.01f)
            {
                return;
            }
            content.anchoredPosition = content.anchoredPosition + delta;
            UpdateBounds();
            onValueChanged.Invoke(normalizedPosition);
        }

        public virtual void OnScroll(PointerEventData data)
        {
            // This stub scrolls even when the component is inactive or disabled; Unity's
            // ScrollRect.OnScroll returns at once in that case.
            UpdateBounds();
            Vector2 delta = data.scrollDelta;
            delta.y *= -1;
            if (vertical && !horizontal)
            {
                if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y))
                {
                    delta.y = delta.x;
                }
                delta.x = 0;
            }
            if (horizontal && !vertical)
            {
                if (Mathf.Abs(delta.y) > Mathf.Abs(delta.x))
                {
                    delta.x = delta.y;
                }
                delta.y = 0;
            }
            Vector2 position = content.anchoredPosition + delta * scrollSensitivity;
            // There is no movement type here, so a wheel scroll is always clamped into the view;
            // Unity's ScrollRect does this only with MovementType.Clamped, and elastic or
            // unrestricted content may overshoot there.
            position += CalculateOffset(position - content.anchoredPosition);
            SetContentAnchoredPosition(position);
            UpdateBounds();
        }

        protected virtual void SetContentAnchoredPosition(Vector2 position)
        {
            if (!horizontal)
            {
                position.x = content.anchoredPosition.x;
            }
            if (!vertical)
            {
                position.y = content.anchoredPosition.y;
            }
            if (position != content.anchoredPosition)
            {
                content.anchoredPosition = position;
                UpdateBounds();
                onValueChanged.Invoke(normalizedPosition);
            }
        }

        /// <summary>Ends a drag in progress; there are no drags here, so there is nothing to end.</summary>
        protected void ResetDrag()
        {
        }

        /// <summary>Content smaller than the view counts as filling it, placed by its pivot (as Unity's).</summary>
        protected void UpdateBounds()
        {
            RectTransform view = viewRect;
            m_ViewSize = new Vector2(view.rect.width, view.rect.height);
            m_ViewMin = new Vector2(-view.pivot.x * m_ViewSize.x, -view.pivot.y * m_ViewSize.y);

            Vector3 scale = content.localScale;
            Vector2 pivot = content.pivot;
            Vector2 position = content.anchoredPosition;
            m_ContentSize = new Vector2(content.rect.width * scale.x, content.rect.height * scale.y);
            m_ContentMin = new Vector2(position.x - pivot.x * m_ContentSize.x, position.y - pivot.y * m_ContentSize.y);

            float excessX = m_ViewSize.x - m_ContentSize.x;
            if (excessX > 0)
            {
                m_ContentMin.x -= excessX * pivot.x;
                m_ContentSize.x = m_ViewSize.x;
            }
            float excessY = m_ViewSize.y - m_ContentSize.y;
            if (excessY > 0)
            {
                m_ContentMin.y -= excessY * pivot.y;
                m_ContentSize.y = m_ViewSize.y;
            }
        }

        /// <summary>The move that brings the content, shifted by delta, back inside the view.</summary>
        protected Vector2 CalculateOffset(Vector2 delta)
        {
            Vector2 offset = Vector2.zero;
            Vector2 min = m_ContentMin + delta;
            Vector2 max = min + m_ContentSize;
            Vector2 viewMax = m_ViewMin + m_ViewSize;
            if (horizontal)
            {
                float minOffset = m_ViewMin.x - min.x;
                float maxOffset = viewMax.x - max.x;
                if (minOffset < -0.001f)
                {
                    offset.x = minOffset;
                }
                else if (maxOffset > 0.001f)
                {
                    offset.x = maxOffset;
                }
            }
            if (vertical)
            {
                float minOffset = m_ViewMin.y - min.y;
                float maxOffset = viewMax.y - max.y;
                if (minOffset < -0.001f)
                {
                    offset.y = minOffset;
                }
                else if (maxOffset > 0.001f)
                {
                    offset.y = maxOffset;
                }
            }
            return offset;
        }
    }
}
