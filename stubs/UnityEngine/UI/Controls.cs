// Stand-in for Unity's UnityEngine.UI.Slider, Scrollbar, InputField (headless engine for .NET; not Unity's code).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Slider, Scrollbar and InputField keep a clamped value or text, and Slider moves its fill and
    /// handle anchors to match. Unlike Unity, both Direction enums lack BottomToTop. Neither Slider
    /// nor InputField has an onValueChanged event.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public class Slider : Selectable, IDragHandler, IInitializePotentialDragHandler
    {
        public enum Direction
        {
            LeftToRight,
            RightToLeft,
            TopToBottom
        }

        [SerializeField]
        private float m_MinValue;
        [SerializeField]
        private float m_MaxValue = 1f;
        [SerializeField]
        private bool m_WholeNumbers;
        [SerializeField]
        protected float m_Value;

        public RectTransform fillRect;
        public RectTransform handleRect;
        public Direction direction = Direction.LeftToRight;

        public bool wholeNumbers
        {
            get { return m_WholeNumbers; }
            set
            {
                m_WholeNumbers = value;
                Set(m_Value);
            }
        }

        public virtual float value
        {
            get { return m_WholeNumbers ? Mathf.Round(m_Value) : m_Value; }
            set { Set(value); }
        }

        public float normalizedValue
        {
            get { return Mathf.Approximately(m_MinValue, m_MaxValue) ? 0f : Mathf.InverseLerp(m_MinValue, m_MaxValue, value); }
            set { this.value = Mathf.Lerp(m_MinValue, m_MaxValue, value); }
        }

        /// <summary>
        /// Unity's Slider.Set also invokes onValueChanged and has a SetValueWithoutNotify
        /// counterpart. This stub only clamps, rounds and moves the anchors, with no callback.
        /// </summary>
        protected virtual void Set(float input)
        {
            float newValue = Mathf.Clamp(input, m_MinValue, m_MaxValue);
            if (m_WholeNumbers)
            {
                newValue = Mathf.Round(newValue);
            }
            if (m_Value == newValue)
            {
                return;
            }
            m_Value = newValue;
            UpdateVisuals();
        }

        private int Axis
        {
            get { return direction == Direction.LeftToRight || direction == Direction.RightToLeft ? 0 : 1; }
        }

        private bool Reversed
        {
            get { return direction == Direction.RightToLeft || direction == Direction.TopToBottom; }
        }

        private void UpdateVisuals()
        {
            float n = normalizedValue;
            if (fillRect != null)
            {
                Vector2 min = Vector2.zero;
                Vector2 max = Vector2.one;
                if (Reversed)
                {
                    min[Axis] = 1f - n;
                }
                else
                {
                    max[Axis] = n;
                }
                fillRect.anchorMin = min;
                fillRect.anchorMax = max;
            }
            if (handleRect != null)
            {
                Vector2 min = Vector2.zero;
                Vector2 max = Vector2.one;
                min[Axis] = max[Axis] = Reversed ? 1f - n : n;
                handleRect.anchorMin = min;
                handleRect.anchorMax = max;
            }
        }

        private void UpdateDrag(PointerEventData eventData, Camera cam)
        {
            RectTransform clickRect = handleRect != null && handleRect.parent != null ? handleRect.parent as RectTransform
                : fillRect != null && fillRect.parent != null ? fillRect.parent as RectTransform : transform as RectTransform;
            Vector2 local;
            if (clickRect == null || clickRect.rect.size[Axis] <= 0f
                || !RectTransformUtility.ScreenPointToLocalPointInRectangle(clickRect, eventData.position, cam, out local))
            {
                return;
            }
            float n = Mathf.Clamp01((local - clickRect.rect.min)[Axis] / clickRect.rect.size[Axis]);
            normalizedValue = Reversed ? 1f - n : n;
        }

        /// <summary>
        /// In Unity only the left button counts, and a press on the handle keeps the grab offset
        /// without changing the value. This stub jumps the value to the pointer for any press.
        /// </summary>
        public override void OnPointerDown(PointerEventData eventData)
        {
            if (!IsActive() || !IsInteractable())
            {
                return;
            }
            base.OnPointerDown(eventData);
            UpdateDrag(eventData, eventData.pressEventCamera);
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable())
            {
                UpdateDrag(eventData, eventData.pressEventCamera);
            }
        }

        public virtual void OnInitializePotentialDrag(PointerEventData eventData)
        {
            eventData.useDragThreshold = false;
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class Scrollbar : Selectable, IDragHandler, IInitializePotentialDragHandler
    {
        public enum Direction
        {
            LeftToRight,
            RightToLeft,
            TopToBottom
        }

        [Serializable]
        public class ScrollEvent : UnityEvent<float>
        {
        }

        [SerializeField]
        private float m_Value;
        [SerializeField]
        private float m_Size = 0.2f;
        [SerializeField]
        private int m_NumberOfSteps;
        [SerializeField]
        private ScrollEvent m_OnValueChanged = new ScrollEvent();

        public RectTransform handleRect;
        public Direction direction = Direction.LeftToRight;

        public ScrollEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        public float value
        {
            get
            {
                float v = m_Value;
                if (m_NumberOfSteps > 1)
                {
                    v = Mathf.Round(v * (m_NumberOfSteps - 1)) / (m_NumberOfSteps - 1);
                }
                return v;
            }
            set { Set(value, true); }
        }

        public virtual void SetValueWithoutNotify(float input)
        {
            Set(input, false);
        }

        /// <summary>
        /// Unlike Unity's Scrollbar, this stub never moves handleRect on a change. It has no public
        /// size or numberOfSteps, so m_Size and m_NumberOfSteps keep their serialized values.
        /// </summary>
        private void Set(float input, bool sendCallback)
        {
            float old = m_Value;
            m_Value = Mathf.Clamp01(input);
            if (old == value)
            {
                return;
            }
            if (sendCallback)
            {
                m_OnValueChanged.Invoke(value);
            }
        }

        private void UpdateDrag(PointerEventData eventData)
        {
            RectTransform area = handleRect != null && handleRect.parent != null ? handleRect.parent as RectTransform : transform as RectTransform;
            int axis = direction == Direction.LeftToRight || direction == Direction.RightToLeft ? 0 : 1;
            Vector2 local;
            if (area == null || !RectTransformUtility.ScreenPointToLocalPointInRectangle(area, eventData.position, eventData.pressEventCamera, out local))
            {
                return;
            }
            float length = area.rect.size[axis] * (1f - m_Size);
            if (length <= 0f)
            {
                return;
            }
            float n = Mathf.Clamp01(((local - area.rect.min)[axis] - area.rect.size[axis] * m_Size * 0.5f) / length);
            value = direction == Direction.RightToLeft || direction == Direction.TopToBottom ? 1f - n : n;
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable())
            {
                UpdateDrag(eventData);
            }
        }

        public virtual void OnInitializePotentialDrag(PointerEventData eventData)
        {
            eventData.useDragThreshold = false;
        }
    }

    public class InputField : Selectable
    {
        [SerializeField]
        protected Text m_TextComponent;
        [SerializeField]
        protected Graphic m_Placeholder;
        [SerializeField]
        protected string m_Text = string.Empty;
        [SerializeField]
        private int m_CharacterLimit;

        public string text
        {
            get { return m_Text; }
            set { SetText(value); }
        }

        private void SetText(string value)
        {
            // Unity strips line breaks only in single-line mode, validates by content type and
            // fires onValueChanged. This stub always strips them and raises no event.
            string v = (value ?? string.Empty).Replace("\0", string.Empty).Replace("\n", string.Empty).Replace("\r", string.Empty);
            if (m_CharacterLimit > 0 && v.Length > m_CharacterLimit)
            {
                v = v.Substring(0, m_CharacterLimit);
            }
            if (m_Text == v)
            {
                return;
            }
            m_Text = v;
            UpdateLabel();
        }

        private void UpdateLabel()
        {
            if (m_TextComponent != null)
            {
                m_TextComponent.text = m_Text;
            }
            if (m_Placeholder != null)
            {
                m_Placeholder.enabled = string.IsNullOrEmpty(m_Text);
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            UpdateLabel();
        }
    }
}
