// Stand-in for the Unity engine: Transform, RectTransform (every object has one) and
// RectTransformUtility. Positions only add up (position = parent position + localPosition).
using System.Collections.Generic;
using Standin;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();
        internal Vector3 m_localPosition;
        internal Vector3 m_localScale = Vector3.one;

        internal Transform()
        {
        }

        public Transform parent
        {
            get { return m_parent; }
            set { SetParent(value, true); }
        }

        /// <summary>Moves the object under parent (last sibling); activation follows the new parent.</summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if ((object)parent == (object)m_parent && !m_gameObject.m_isAsset)
            {
                return;
            }
            Vector3 world = position;
            List<GameObject> wasActive = Runtime.ActiveSubtree(m_gameObject);
            Attach(parent);
            if (worldPositionStays)
            {
                // Only the world position is kept; Unity's worldPositionStays also keeps the world
                // rotation and scale, while here localScale is left unchanged.
                position = world;
            }
            Runtime.ActiveStateChanged(m_gameObject, wasActive);
        }

        /// <summary>Relinks without lifecycle messages: a child of parent, or a scene root.</summary>
        internal void Attach(Transform parent)
        {
            SiblingList().Remove(this);
            m_parent = parent;
            m_gameObject.m_isAsset = false;
            SiblingList().Add(this);
        }

        /// <summary>The list this transform is in: its parent's children, or the scene roots.</summary>
        internal List<Transform> SiblingList()
        {
            if ((object)m_parent != null)
            {
                return m_parent.m_children;
            }
            return m_gameObject.m_isAsset ? new List<Transform>() : Runtime.RootTransforms;
        }

        public int childCount
        {
            get { return m_children.Count; }
        }

        /// <summary>A child by name, or a descendant by path "a/b"; inactive ones too.</summary>
        public Transform Find(string n)
        {
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current.m_children)
                {
                    if (child.m_gameObject.m_name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if ((object)next == null)
                {
                    return null;
                }
                current = next;
            }
            return current;
        }

        public int GetSiblingIndex()
        {
            return SiblingList().IndexOf(this);
        }

        public void SetSiblingIndex(int index)
        {
            List<Transform> siblings = SiblingList();
            siblings.Remove(this);
            siblings.Insert(Mathf.Clamp(index, 0, siblings.Count), this);
        }

        public void SetAsFirstSibling()
        {
            SetSiblingIndex(0);
        }

        public void SetAsLastSibling()
        {
            SetSiblingIndex(int.MaxValue);
        }

        public Vector3 localPosition
        {
            get { return m_localPosition; }
            set { m_localPosition = value; }
        }

        public Vector3 position
        {
            get { return (object)m_parent == null ? m_localPosition : m_parent.position + m_localPosition; }
            set { m_localPosition = (object)m_parent == null ? value : value - m_parent.position; }
        }

        public Vector3 localScale
        {
            get { return m_localScale; }
            set { m_localScale = value; }
        }

        /// <summary>
        /// Unity applies the transform's rotation and scale to localPoint as well; this stub
        /// ignores localScale and only adds the world position.
        /// </summary>
        public Vector3 TransformPoint(Vector3 localPoint)
        {
            return position + localPoint;
        }
    }

    public sealed class RectTransform : Transform
    {
        internal Vector2 m_sizeDelta = new Vector2(100f, 100f);
        internal Vector2 m_pivot = new Vector2(0.5f, 0.5f);

        internal RectTransform()
        {
        }

        public Vector2 anchoredPosition
        {
            get { return new Vector2(m_localPosition.x, m_localPosition.y); }
            set { m_localPosition = new Vector3(value.x, value.y, m_localPosition.z); }
        }

        public Vector3 anchoredPosition3D
        {
            get { return m_localPosition; }
            set { m_localPosition = value; }
        }

        public Vector2 sizeDelta
        {
            get { return m_sizeDelta; }
            set { m_sizeDelta = value; }
        }

        public Vector2 pivot
        {
            get { return m_pivot; }
            set { m_pivot = value; }
        }

        /// <summary>The rect in local space around the pivot, sized by sizeDelta.</summary>
        public Rect rect
        {
            // This stub has no anchors, so the size is always sizeDelta; in Unity that holds only
            // when the anchors coincide, and otherwise the anchor spread adds to it.
            get { return new Rect(-m_pivot.x * m_sizeDelta.x, -m_pivot.y * m_sizeDelta.y, m_sizeDelta.x, m_sizeDelta.y); }
        }

        public Vector2 offsetMin
        {
            get { return anchoredPosition - Vector2.Scale(m_sizeDelta, m_pivot); }
            set
            {
                Vector2 offset = value - offsetMin;
                m_sizeDelta -= offset;
                anchoredPosition += Vector2.Scale(offset, Vector2.one - m_pivot);
            }
        }

        public Vector2 offsetMax
        {
            get { return anchoredPosition + Vector2.Scale(m_sizeDelta, Vector2.one - m_pivot); }
            set
            {
                Vector2 offset = value - offsetMax;
                m_sizeDelta += offset;
                anchoredPosition += Vector2.Scale(offset, m_pivot);
            }
        }

        internal void CopyFrom(RectTransform other)
        {
            m_localPosition = other.m_localPosition;
            m_localScale = other.m_localScale;
            m_sizeDelta = other.m_sizeDelta;
            m_pivot = other.m_pivot;
        }
    }

    public static class RectTransformUtility
    {
        /// <summary>The screen point relative to the rect's position (screen space = world space here).</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 p = rect.position;
            localPoint = new Vector2(screenPoint.x - p.x, screenPoint.y - p.y);
            // The cam argument is ignored and the result is always true; Unity projects through
            // the camera and returns false when the point cannot be mapped onto the rect's plane.
            return true;
        }
    }
}
