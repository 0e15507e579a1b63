/*
 * Colours the sibling UI Image and can restore the colour it had when Awake ran. The set methods
 * either replace the whole colour, clamp RGB while keeping alpha, or change alpha only.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIImageColorizer : UIColorizer 
{
    private Image uiImage;
    private Outline uiOutline;

    /// <summary>
    /// Records origin for ResetColor. An override must call this, or origin stays transparent
    /// black.
    /// </summary>
    protected virtual void Awake()
    {
        if(uiImage == null)
        {
            uiImage = gameObject.GetComponent<Image>();
        }
        origin = uiImage.color;
    }

    public override void setColor(Color c)
    {
        if (uiImage == null)
        {
            uiImage = gameObject.GetComponent<Image>();
        }
        color = c;
        uiImage.color = color;
    }

    public override void setColor(float r, float g, float b)
    {
        if (uiImage == null)
        {
            uiImage = gameObject.GetComponent<Image>();
        }
        color.r = Mathf.Clamp01(r);
        color.g = Mathf.Clamp01(g);
        color.b = Mathf.Clamp01(b);
        // Alpha is kept from the image, so a tint does not undo an earlier setAlpha.
        color.a = uiImage.color.a;
        uiImage.color = color;
    }

    public override void setAlpha(float a)
    {
        if (uiImage == null) {
			uiImage = gameObject.GetComponent<Image>();
		}
        Color c = uiImage.color;
        c.a = Mathf.Clamp01 (a);
        uiImage.color = c;
    }

    public override Color getColor()
    {
        if (uiImage == null) {
            uiImage = gameObject.GetComponent<Image> ();
        }
        return uiImage.color;
    }

    /// <summary>
    /// Restores the colour captured in Awake, whatever set calls happened since.
    /// </summary>
    public override void ResetColor()
    {
        if (uiImage == null) {
            uiImage = gameObject.GetComponent<Image> ();
        }
        uiImage.color = origin;
    }
}
