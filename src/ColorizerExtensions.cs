/*
 * GameObject extensions that send a colour, an RGB tint or an alpha to every Colorizer on the
 * object and its children, and that reset UI colorizers to their start colours. The first four
 * methods share one static list, which is cleared and refilled on each call.
 */
using UnityEngine;
using System.Collections.Generic;

public static class ColorizerExtensions 
{
    private static List<Colorizer> ColorizerList = new List<Colorizer>();
    public static void SetColor(this GameObject go, Color c)
    {
        ColorizerList.Clear();
        // Passing true includes inactive children.
        go.GetComponentsInChildren<Colorizer>(true, ColorizerList);
        for (int i = 0; i < ColorizerList.Count; ++i)
        {
            ColorizerList[i].setColor(c);
        }
    }

    public static void SetColor(this GameObject go, float r, float g, float b)
    {
        ColorizerList.Clear();
        go.GetComponentsInChildren<Colorizer>(true, ColorizerList);
        for (int i = 0; i < ColorizerList.Count; ++i)
        {
            ColorizerList[i].setColor(r, g, b);
        }
    }

    public static void SetAlpha(this GameObject go, float a)
    {
        ColorizerList.Clear();
        go.GetComponentsInChildren<Colorizer>(true, ColorizerList);
        for (int i = 0; i < ColorizerList.Count; ++i)
        {
            ColorizerList[i].setAlpha(a);
        }
    }

    /// <summary>
    /// Adds the given RGB offsets to each colorizer's current colour, or to its grey average when
    /// greyScale is set. The sum is then normalized as a vector rather than clamped. For example,
    /// grey 0.6 plus (0.4,0,0) gives (1,0.6,0.6), length about 1.311, which becomes about
    /// (0.763,0.458,0.458). A near-zero sum becomes black. Alpha is left to each colorizer.
    /// </summary>
    public static void AddColor(this GameObject go, float r, float g, float b, bool greyScale)
    {
        ColorizerList.Clear();
        go.GetComponentsInChildren<Colorizer>(true, ColorizerList);
        for (int i = 0; i < ColorizerList.Count; ++i)
        {
            Color originColor = ColorizerList[i].getColor();
            Vector3 colorVec = Vector3.zero;
            if (greyScale)
            {
                float current = (originColor.r + originColor.g + originColor.b) / 3;
                colorVec = Vector3.one * current;
            }
            else
            {
                colorVec.x = originColor.r;
                colorVec.y = originColor.g;
                colorVec.z = originColor.b;
            }
            colorVec.x += r;
            colorVec.y += g;
            colorVec.z += b;
            colorVec.Normalize();
            ColorizerList[i].setColor(colorVec.x, colorVec.y, colorVec.z);
        }
    }

    public static void ResetUIColor(this GameObject go)
    {
        // Uses the overload without the inactive flag, so only active children are reset.
        UIColorizer[] uiColorizers = go.GetComponentsInChildren<UIColorizer>();
        for (int i = 0; i < uiColorizers.Length; ++i)
        {
            uiColorizers[i].ResetColor();
        }
    }
}
