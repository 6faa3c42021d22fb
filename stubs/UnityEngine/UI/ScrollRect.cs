// Stand-in for UnityEngine.UI's ScrollRect (the Unity engine is not available here): nothing is drawn, but the content really moves: velocity with inertia each LateUpdate, normalized positions from the content's and viewport's rectangles, clamped or elastic edges.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour, IDragHandler
    {
        public enum MovementType { Unrestricted, Elastic, Clamped }
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }

        [SerializeField] RectTransform m_Content, m_Viewport;
        [SerializeField] ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();
        Vector2 m_Velocity, m_PrevPosition;
        bool m_HasPrev;

        public RectTransform content { get { return m_Content; } set { m_Content = value; } }
        public RectTransform viewport { get { return m_Viewport; } set { m_Viewport = value; } }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public MovementType movementType { get; set; } = MovementType.Elastic;
        public float elasticity { get; set; } = 0.1f;
        public bool inertia { get; set; } = true;
        public float decelerationRate { get; set; } = 0.135f;
        public ScrollRectEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
        public Vector2 velocity { get { return m_Velocity; } set { m_Velocity = value; } }

        RectTransform ViewRect { get { return m_Viewport != null ? m_Viewport : transform as RectTransform; } }

        // The content's rectangle in the viewport's space, widened to the viewport around its pivot when smaller, as Unity does.
        void GetBounds(out Rect view, out Rect content)
        {
            RectTransform vr = ViewRect;
            view = vr.rect;
            var corners = new Vector3[4];
            m_Content.GetWorldCorners(corners);
            Vector2 min = vr.InverseTransformPoint(corners[0]), max = min;
            for (int i = 1; i < 4; i++) { Vector2 p = vr.InverseTransformPoint(corners[i]); min = Vector2.Min(min, p); max = Vector2.Max(max, p); }
            for (int axis = 0; axis < 2; axis++)
            {
                float excess = view.size[axis] - (max[axis] - min[axis]);
                if (excess <= 0f) continue;
                float shift = excess * m_Content.pivot[axis];
                min[axis] -= shift; max[axis] += excess - shift;
            }
            content = Rect.MinMaxRect(min.x, min.y, max.x, max.y);
        }

        float GetNormalized(int axis)
        {
            if (m_Content == null) return 0f;
            GetBounds(out Rect view, out Rect c);
            if (c.size[axis] <= view.size[axis] + 0.001f) return view.min[axis] > c.min[axis] + 0.001f ? 1f : 0f;
            return (view.min[axis] - c.min[axis]) / (c.size[axis] - view.size[axis]);
        }
        void SetNormalized(float value, int axis)
        {
            if (m_Content == null) return;
            GetBounds(out Rect view, out Rect c);
            float hidden = c.size[axis] - view.size[axis];
            float delta = view.min[axis] - value * hidden - c.min[axis];
            if (Mathf.Abs(delta) <= 0.01f) return;
            Vector3 p = m_Content.localPosition;
            p[axis] += delta;
            m_Content.localPosition = p;
            m_Velocity[axis] = 0f;
        }

        public Vector2 normalizedPosition { get { return new Vector2(GetNormalized(0), GetNormalized(1)); } set { SetNormalized(value.x, 0); SetNormalized(value.y, 1); } }
        public float horizontalNormalizedPosition { get { return GetNormalized(0); } set { SetNormalized(value, 0); } }
        public float verticalNormalizedPosition { get { return GetNormalized(1); } set { SetNormalized(value, 1); } }
        public void StopMovement() { m_Velocity = Vector2.zero; }

        // How far the content must move so its edges do not show inside the viewport.
        Vector2 Offset(Vector2 delta)
        {
            Vector2 offset = Vector2.zero;
            if (movementType == MovementType.Unrestricted) return offset;
            GetBounds(out Rect view, out Rect c);
            for (int axis = 0; axis < 2; axis++)
            {
                if (axis == 0 ? !horizontal : !vertical) continue;
                float min = c.min[axis] + delta[axis], max = c.max[axis] + delta[axis];
                if (min > view.min[axis] + 0.001f) offset[axis] = view.min[axis] - min;
                else if (max < view.max[axis] - 0.001f) offset[axis] = view.max[axis] - max;
            }
            return offset;
        }

        void MoveContent(Vector2 delta)
        {
            if (!horizontal) delta.x = 0f;
            if (!vertical) delta.y = 0f;
            if (delta == Vector2.zero) return;
            m_Content.localPosition += (Vector3)delta;
        }

        void LateUpdate()
        {
            if (m_Content == null) return;
            float dt = Time.unscaledDeltaTime;
            Vector2 offset = Offset(Vector2.zero);
            if (offset != Vector2.zero || m_Velocity != Vector2.zero)
            {
                Vector2 move = Vector2.zero;
                for (int axis = 0; axis < 2; axis++)
                {
                    if (movementType == MovementType.Elastic && offset[axis] != 0f)
                    {
                        float speed = m_Velocity[axis];
                        move[axis] = Mathf.SmoothDamp(0f, offset[axis], ref speed, elasticity, Mathf.Infinity, dt);
                        m_Velocity[axis] = Mathf.Abs(speed) < 1f ? 0f : speed;
                    }
                    else if (inertia)
                    {
                        m_Velocity[axis] *= Mathf.Pow(decelerationRate, dt);
                        if (Mathf.Abs(m_Velocity[axis]) < 1f) m_Velocity[axis] = 0f;
                        move[axis] = m_Velocity[axis] * dt;
                    }
                    else m_Velocity[axis] = 0f;
                }
                if (movementType == MovementType.Clamped) move += Offset(move);
                MoveContent(move);
            }
            Vector2 pos = m_Content.localPosition;
            if (!m_HasPrev || pos != m_PrevPosition) { if (m_HasPrev) m_OnValueChanged.Invoke(normalizedPosition); m_PrevPosition = pos; m_HasPrev = true; }
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || m_Content == null) return;
            Vector2 delta = eventData.delta;
            if (movementType == MovementType.Clamped) delta += Offset(delta);
            // Dragging moves the content but sets no velocity, so no inertial glide follows
            // release; Unity derives the velocity from the drag movement each frame. Elastic edges
            // are not rubber-banded during the drag either, only eased back in LateUpdate once the
            // content is past them.
            MoveContent(delta);
        }
    }
}
