/*
 * Colours the sibling UI Text and can put back the colour it had at Awake. setColor replaces or
 * tints it, with RGB clamped and alpha kept, and setAlpha changes transparency alone.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITextColorizer : UIColorizer
{
    private Text uiText;
    private Outline uiOutline;

    /// <summary>
    /// Captures origin before any set call. Subclasses that override this must call the base, or
    /// ResetColor restores transparent black.
    /// </summary>
    protected virtual void Awake()
    {
        if (uiText == null)
        {
            uiText = gameObject.GetComponent<Text>();
        }
        origin = uiText.color;
    }

    public override void setColor(Color c)
    {
        if (uiText == null)
        {
            uiText = gameObject.GetComponent<Text>();
        }
        color = c;
        uiText.color = color;
    }

    public override void setColor(float r, float g, float b)
    {
        if (uiText == null)
        {
            uiText = gameObject.GetComponent<Text>();
        }
        color.r = Mathf.Clamp01(r);
        color.g = Mathf.Clamp01(g);
        color.b = Mathf.Clamp01(b);
        // Taking alpha from the text keeps any earlier setAlpha in place.
        color.a = uiText.color.a;
        uiText.color = color;
    }

    public override void setAlpha(float a)
    {
        if (uiText == null)
        {
            uiText = gameObject.GetComponent<Text>();
        }
        Color c = uiText.color;
        c.a = Mathf.Clamp01(a);
        uiText.color = c;
    }

    public override Color getColor()
    {
        if (uiText == null)
        {
            uiText = gameObject.GetComponent<Text>();
        }
        return uiText.color;
    }

    /// <summary>
    /// Writes back the Awake colour, dropping all later tints and alpha changes.
    /// </summary>
    public override void ResetColor()
    {
        if (uiText == null)
        {
            uiText = gameObject.GetComponent<Text>();
        }
        uiText.color = origin;
    }
}
