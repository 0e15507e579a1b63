/*
 * Shared colour interface for per-renderer components; origin keeps a colour to reset to, and
 * color holds the last one set.
 */
using UnityEngine;

public abstract class Colorizer : MonoBehaviour 
{
    protected Color origin;
    protected Color color;

    public abstract void setColor(Color c);
    public abstract void setColor(float r, float g, float b);
    public abstract void setAlpha(float a);
    public abstract Color getColor();
}
