/*
 * Property attribute storing the min, max and rounding values given at declaration, as used on
 * AudioClipInfo's range fields.
 */
using UnityEngine;

public class MinMaxAttribute : PropertyAttribute
{
    public float min;
    public float max;
    public float rounding;
    public MinMaxAttribute (float min, float max, float rounding)
    {
        this.min = min;
        this.max = max;
        this.rounding = rounding;
    }

}
