// Stand-in for the Unity engine: UnityEvent and the UI components.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    // Listeners added from code are not stored, so a copied object starts with none.
    [Serializable]
    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> m_Calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { m_Calls.Add(call); }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in m_Calls.ToArray()) call(arg0);
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Image : MonoBehaviour
    {
        public enum Type { Filled = 3 }

        [SerializeField] Sprite m_Sprite;
        [SerializeField] Sprite m_OverrideSprite;
        [SerializeField] Type m_Type;
        [SerializeField] float m_FillAmount = 1f;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }

        // Reads back the sprite shown: the override when there is one.
        public Sprite overrideSprite
        {
            get { return m_OverrideSprite != null ? m_OverrideSprite : m_Sprite; }
            set { m_OverrideSprite = value; }
        }

        public Type type { get { return m_Type; } set { m_Type = value; } }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
    }

    public class Text : MonoBehaviour
    {
        [SerializeField] string m_Text = string.Empty;

        public virtual string text { get { return m_Text; } set { m_Text = value ?? string.Empty; } }
    }

    public class Toggle : MonoBehaviour
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        [SerializeField] bool m_IsOn;

        public ToggleEvent onValueChanged = new ToggleEvent();

        // Setting a different value raises onValueChanged, as in Unity.
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                onValueChanged.Invoke(value);
            }
        }

        // A click (the host's tap) flips the toggle.
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled) isOn = !isOn;
        }
    }

    // Normalized positions are kept between 0 and 1 and place the content: vertically
    // y = (1 - v) * (content height - viewport height), horizontally x = -h * (content width -
    // viewport width), each at least 0. A drag moves the content by the event's delta.
    public class ScrollRect : MonoBehaviour, IDragHandler
    {
        [SerializeField] RectTransform m_Content;
        [SerializeField] RectTransform m_Viewport;
        [SerializeField] bool m_Horizontal = true;
        [SerializeField] bool m_Vertical = true;
        [SerializeField] float m_HorizontalPosition;
        [SerializeField] float m_VerticalPosition = 1f;

        public RectTransform content { get { return m_Content; } set { m_Content = value; } }
        public RectTransform viewport { get { return m_Viewport; } set { m_Viewport = value; } }
        public bool horizontal { get { return m_Horizontal; } set { m_Horizontal = value; } }
        public bool vertical { get { return m_Vertical; } set { m_Vertical = value; } }

        public float horizontalNormalizedPosition
        {
            get { return m_HorizontalPosition; }
            set { SetNormalizedPosition(value, m_VerticalPosition); }
        }

        public float verticalNormalizedPosition
        {
            get { return m_VerticalPosition; }
            set { SetNormalizedPosition(m_HorizontalPosition, value); }
        }

        RectTransform ViewRect { get { return m_Viewport != null ? m_Viewport : (RectTransform)transform; } }

        Vector2 Range
        {
            get
            {
                Vector2 view = ViewRect.sizeDelta, size = m_Content.sizeDelta;
                return new Vector2(Mathf.Max(0f, size.x - view.x), Mathf.Max(0f, size.y - view.y));
            }
        }

        void SetNormalizedPosition(float h, float v)
        {
            m_HorizontalPosition = Mathf.Clamp01(h);
            m_VerticalPosition = Mathf.Clamp01(v);
            if (m_Content != null)
            {
                Vector2 range = Range;
                Vector3 p = m_Content.localPosition;
                m_Content.localPosition = new Vector3(-m_HorizontalPosition * range.x, (1f - m_VerticalPosition) * range.y, p.z);
            }
        }

        /// <summary>
        /// Moves by the event's delta as it stands; Unity converts the pointer into the viewport's
        /// local space, needs OnBeginDrag first and only follows the left button.
        /// </summary>
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (m_Content == null) return;
            Vector2 range = Range;
            Vector3 p = m_Content.localPosition;
            float h = m_Horizontal && range.x > 0f ? -(p.x + eventData.delta.x) / range.x : m_HorizontalPosition;
            float v = m_Vertical && range.y > 0f ? 1f - (p.y + eventData.delta.y) / range.y : m_VerticalPosition;
            SetNormalizedPosition(h, v);
        }

        /// <summary>
        /// Empty here; Unity's ScrollRect does its inertia, velocity and elastic snapping back in
        /// LateUpdate, so content here stays exactly where a drag leaves it.
        /// </summary>
        protected virtual void LateUpdate() { }
    }
}
