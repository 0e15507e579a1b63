/*
 * Colours the sibling SpriteRenderer, fetching it on first use. The Color overload replaces the
 * whole colour, the RGB overload clamps channels to 0..1 and keeps the sprite's alpha, and
 * setAlpha changes alpha alone.
 */
using UnityEngine;
public class SpriteColorizer : Colorizer 
{
    private SpriteRenderer spriteRenderer;

    public override void setColor(Color c)
    {
        if (spriteRenderer == null) {
            spriteRenderer = gameObject.GetComponent<SpriteRenderer> ();
        }
        color = c;
        spriteRenderer.color = color;
    }

    public override void setColor(float r, float g, float b)
    {
        if (spriteRenderer == null)
        {
            spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
        }
        color.r = Mathf.Clamp01(r);
        color.g = Mathf.Clamp01(g);
        color.b = Mathf.Clamp01(b);
        color.a = spriteRenderer.color.a;
        spriteRenderer.color = color;
    }

    public override void setAlpha(float a)
    {
        if (spriteRenderer == null) {
            spriteRenderer = gameObject.GetComponent<SpriteRenderer> ();
        }
        // Reads the live sprite colour, and the RGB overload does the same, so an alpha set here
        // survives a later tint.
        Color c = spriteRenderer.color;
        c.a = Mathf.Clamp01 (a);
        spriteRenderer.color = c;
    }

    public override Color getColor()
    {
        if (spriteRenderer == null) {
            spriteRenderer = gameObject.GetComponent<SpriteRenderer> ();
        }
        return spriteRenderer.color;
    }
}
