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

    /// <summary>Behaves as the UI input field does here.</summary>
    public class TMP_InputField : InputField
    {
    }
}
