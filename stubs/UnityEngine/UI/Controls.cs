// Stand-in for Unity's UnityEngine.UI controls (Toggle, Slider, Scrollbar, ScrollRect, Dropdown,
// InputField), written for this project's build. They keep their values and raise their events
// as the engine's do: a Toggle when isOn changes (a click flips it), a Slider and a Scrollbar
// when their clamped value changes, an InputField when its text changes and when editing ends; a
// click on a Dropdown opens its list of options. Nothing moves by itself: a ScrollRect has no
// inertia, and its normalized position is read from and written to where its content stands
// over its viewport; a drag moves its content with the pointer, and once let go the content is
// back inside its ends at once (no elastic motion); it raises onValueChanged when its content
// has moved.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        [SerializeField] private bool m_IsOn = true;
        [SerializeField] private ToggleEvent m_OnValueChanged = new ToggleEvent();

        public ToggleEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value)
                {
                    return;
                }
                m_IsOn = value;
                m_OnValueChanged.Invoke(value);
            }
        }

        public void SetIsOnWithoutNotify(bool value)
        {
            m_IsOn = value;
        }

        /// <summary>A click flips the toggle when it is interactable.</summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsInteractable())
            {
                isOn = !isOn;
            }
        }
    }

    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        [SerializeField] private float m_MinValue;
        [SerializeField] private float m_MaxValue = 1.0f;
        [SerializeField] private bool m_WholeNumbers;
        [SerializeField] private float m_Value;
        [SerializeField] private SliderEvent m_OnValueChanged = new SliderEvent();

        public SliderEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        public float minValue
        {
            get { return m_MinValue; }
            set { m_MinValue = value; Set(m_Value); }
        }

        public float maxValue
        {
            get { return m_MaxValue; }
            set { m_MaxValue = value; Set(m_Value); }
        }

        /// <summary>The value, kept between minValue and maxValue (rounded when whole numbers are set).</summary>
        public float value
        {
            get { return m_Value; }
            set { Set(value); }
        }

        private void Set(float input)
        {
            float v = Mathf.Clamp(input, Mathf.Min(m_MinValue, m_MaxValue), Mathf.Max(m_MinValue, m_MaxValue));
            if (m_WholeNumbers)
            {
                v = Mathf.Round(v);
            }
            if (v == m_Value)
            {
                return;
            }
            m_Value = v;
            m_OnValueChanged.Invoke(v);
        }
    }

    public class Scrollbar : Selectable
    {
        [Serializable]
        public class ScrollEvent : UnityEvent<float>
        {
        }

        [SerializeField] private float m_Value;
        [SerializeField] private float m_Size = 0.2f;
        [SerializeField] private int m_NumberOfSteps;
        [SerializeField] private ScrollEvent m_OnValueChanged = new ScrollEvent();

        public ScrollEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        /// <summary>The position, between 0 and 1; with more than one step it snaps to the nearest step.</summary>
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
            set
            {
                float before = this.value;
                m_Value = Mathf.Clamp01(value);
                if (before != this.value)
                {
                    m_OnValueChanged.Invoke(this.value);
                }
            }
        }

        public float size
        {
            get { return m_Size; }
            set { m_Size = Mathf.Clamp01(value); }
        }

        public int numberOfSteps
        {
            get { return m_NumberOfSteps; }
            set { m_NumberOfSteps = value; }
        }
    }

    public class ScrollRect : UIBehaviour, IDragHandler
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        [SerializeField] private RectTransform m_Content;
        [SerializeField] private RectTransform m_Viewport;
        [SerializeField] private bool m_Horizontal = true;
        [SerializeField] private bool m_Vertical = true;
        [SerializeField] private ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();
        private Vector3 m_PrevPosition;
        private bool m_Dragged;

        public RectTransform content
        {
            get { return m_Content; }
            set { m_Content = value; }
        }

        public RectTransform viewport
        {
            get { return m_Viewport; }
            set { m_Viewport = value; }
        }

        public bool horizontal
        {
            get { return m_Horizontal; }
            set { m_Horizontal = value; }
        }

        public bool vertical
        {
            get { return m_Vertical; }
            set { m_Vertical = value; }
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

        /// <summary>Stops the scrolling motion; there is no inertia here, so nothing is moving.</summary>
        public void StopMovement()
        {
        }

        /// <summary>The content follows the pointer along the axes that scroll (those where it is larger than its viewport).</summary>
        public void OnDrag(PointerEventData eventData)
        {
            if (m_Content == null)
            {
                return;
            }
            Vector2 move = ViewRect.InverseTransformPoint(eventData.position) - ViewRect.InverseTransformPoint(eventData.position - eventData.delta);
            Vector3 along = new Vector3(m_Horizontal && Hidden(0) > 0.0f ? move.x : 0.0f, m_Vertical && Hidden(1) > 0.0f ? move.y : 0.0f, 0.0f);
            m_Content.position += ViewRect.TransformVector(along);
            m_Dragged = true;
        }

        private void LateUpdate()
        {
            if (m_Dragged && !Input.GetMouseButton(0))
            {
                // Let go: the content goes back inside its ends, where the engine's elastic pull settles.
                m_Dragged = false;
                for (int axis = 0; axis < 2; ++axis)
                {
                    if ((axis == 0 ? m_Horizontal : m_Vertical) && Hidden(axis) > 0.0f)
                    {
                        SetNormalizedPosition(Mathf.Clamp01(GetNormalizedPosition(axis)), axis);
                    }
                }
            }
            if (m_Content != null && m_Content.localPosition != m_PrevPosition)
            {
                m_PrevPosition = m_Content.localPosition;
                m_OnValueChanged.Invoke(normalizedPosition);
            }
        }

        /// <summary>How much larger than the viewport the content is along axis.</summary>
        private float Hidden(int axis)
        {
            float contentMin, contentSize;
            ContentSpan(axis, out contentMin, out contentSize);
            return contentSize - ViewRect.rect.size[axis];
        }

        private RectTransform ViewRect
        {
            get { return m_Viewport != null ? m_Viewport : (RectTransform)transform; }
        }

        /// <summary>The content's lowest edge and its size along axis, in the viewport's space.</summary>
        private void ContentSpan(int axis, out float min, out float size)
        {
            Vector3[] corners = new Vector3[4];
            m_Content.GetWorldCorners(corners);
            RectTransform view = ViewRect;
            min = float.MaxValue;
            float max = float.MinValue;
            foreach (Vector3 corner in corners)
            {
                Vector2 p = view.InverseTransformPoint(corner);
                min = Mathf.Min(min, p[axis]);
                max = Mathf.Max(max, p[axis]);
            }
            size = max - min;
        }

        private float GetNormalizedPosition(int axis)
        {
            if (m_Content == null)
            {
                return 0.0f;
            }
            float contentMin, contentSize;
            ContentSpan(axis, out contentMin, out contentSize);
            Rect view = ViewRect.rect;
            float viewMin = view.min[axis];
            float hidden = contentSize - view.size[axis];
            if (hidden <= 0.0f)
            {
                return viewMin > contentMin ? 1.0f : 0.0f;
            }
            return (viewMin - contentMin) / hidden;
        }

        private void SetNormalizedPosition(float value, int axis)
        {
            if (m_Content == null)
            {
                return;
            }
            float contentMin, contentSize;
            ContentSpan(axis, out contentMin, out contentSize);
            Rect view = ViewRect.rect;
            float hidden = contentSize - view.size[axis];
            float delta = view.min[axis] - value * hidden - contentMin;
            if (Mathf.Abs(delta) > 0.001f)
            {
                Vector3 move = axis == 0 ? new Vector3(delta, 0.0f, 0.0f) : new Vector3(0.0f, delta, 0.0f);
                m_Content.position += ViewRect.TransformVector(move);
            }
        }
    }

    public class Dropdown : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class OptionData
        {
            [SerializeField] private string m_Text;

            public OptionData()
            {
            }

            public OptionData(string text)
            {
                m_Text = text;
            }

            public string text
            {
                get { return m_Text; }
                set { m_Text = value; }
            }
        }

        [SerializeField] private Text m_CaptionText;
        [SerializeField] private List<OptionData> m_Options = new List<OptionData>();
        [SerializeField] private int m_Value;

        public List<OptionData> options
        {
            get { return m_Options; }
            set { m_Options = value; RefreshShownValue(); }
        }

        /// <summary>The index of the chosen option, kept within the options.</summary>
        public int value
        {
            get { return m_Value; }
            set
            {
                m_Value = Mathf.Clamp(value, 0, Mathf.Max(0, m_Options.Count - 1));
                RefreshShownValue();
            }
        }

        public void AddOptions(List<string> options)
        {
            foreach (string option in options)
            {
                m_Options.Add(new OptionData(option));
            }
            RefreshShownValue();
        }

        public void ClearOptions()
        {
            m_Options.Clear();
            m_Value = 0;
            RefreshShownValue();
        }

        /// <summary>
        /// A click opens the list of options under the dropdown, as the engine's Show does: a
        /// "Dropdown List" with one toggle "Item i: text" per option; clicking one chooses it and
        /// closes the list.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!IsInteractable() || transform.Find("Dropdown List") != null)
            {
                return;
            }
            GameObject list = new GameObject("Dropdown List", typeof(RectTransform));
            list.transform.SetParent(transform, false);
            for (int i = 0; i < m_Options.Count; ++i)
            {
                Toggle item = new GameObject("Item " + i + ": " + m_Options[i].text, typeof(RectTransform)).AddComponent<Toggle>();
                item.transform.SetParent(list.transform, false);
                item.isOn = i == m_Value;
                int index = i;
                item.onValueChanged.AddListener(on =>
                {
                    value = index;
                    Destroy(list);
                });
            }
        }

        /// <summary>Shows the chosen option's text in the caption.</summary>
        public void RefreshShownValue()
        {
            if (m_CaptionText != null)
            {
                m_CaptionText.text = m_Value < m_Options.Count ? m_Options[m_Value].text : string.Empty;
            }
        }
    }

    public class InputField : Selectable
    {
        [Serializable]
        public class SubmitEvent : UnityEvent<string>
        {
        }

        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        /// <summary>Gives the character to insert for addedChar typed at charIndex, or '\0' to drop it.</summary>
        public delegate char OnValidateInput(string text, int charIndex, char addedChar);

        [SerializeField] private string m_Text = string.Empty;
        [SerializeField] private SubmitEvent m_OnEndEdit = new SubmitEvent();
        [SerializeField] private OnChangeEvent m_OnValueChanged = new OnChangeEvent();

        public OnValidateInput onValidateInput { get; set; }

        public SubmitEvent onEndEdit
        {
            get { return m_OnEndEdit; }
            set { m_OnEndEdit = value; }
        }

        public string text
        {
            get { return m_Text; }
            set
            {
                value = value ?? string.Empty;
                if (m_Text == value)
                {
                    return;
                }
                m_Text = value;
                m_OnValueChanged.Invoke(m_Text);
            }
        }

        /// <summary>What typing input into the field does: each character goes through onValidateInput and is appended.</summary>
        public void Type(string input)
        {
            string t = m_Text;
            foreach (char c in input)
            {
                char added = onValidateInput != null ? onValidateInput(t, t.Length, c) : c;
                if (added != '\0')
                {
                    t += added;
                }
            }
            text = t;
        }

        /// <summary>Ends editing: raises onEndEdit with the text.</summary>
        public void DeactivateInputField()
        {
            m_OnEndEdit.Invoke(m_Text);
        }
    }
}
