// Stand-in for TextMesh Pro (TMP_Text, TextMeshProUGUI, TMP_InputField), written for this
// project's build. Nothing is drawn: a text keeps its string (rich-text tags such as
// <sprite name="..."> stay in it as written), colour and font size; an input field keeps its text
// and raises onValueChanged when the text changes and onEndEdit when editing ends.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] private string m_text = string.Empty;
        [SerializeField] private float m_fontSize = 36.0f;

        public virtual string text
        {
            get { return m_text; }
            set { m_text = value ?? string.Empty; }
        }

        public float fontSize
        {
            get { return m_fontSize; }
            set { m_fontSize = value; }
        }

        public void SetText(string text)
        {
            this.text = text;
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TMP_InputField : Selectable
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

        public OnChangeEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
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
