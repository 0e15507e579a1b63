/*
 * Base for UI colorizers that adds ResetColor. Its own overrides ignore colour changes, and
 * getColor returns the stored color field.
 */
using UnityEngine;

public abstract class UIColorizer : Colorizer 
{
    public abstract void ResetColor();

    public override void setColor(Color c)
    {}

    public override void setColor(float r, float g, float b)
    {}

    public override void setAlpha(float a)
    {}

    public override Color getColor()
    {
        return color;
    }
}
