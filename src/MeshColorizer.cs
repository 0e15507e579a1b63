/*
 * Colours one material slot of the sibling MeshRenderer through a named shader colour property.
 * Each call fetches the renderer on first use. It does nothing, or returns transparent black from
 * getColor, when the index is out of range or the material lacks the property.
 */
using UnityEngine;

public class MeshColorizer : Colorizer 
{
    /// <summary>
    /// Index into the renderer's materials array. A negative or too large value turns every call
    /// into a no-op.
    /// </summary>
    public int materialIndex = 0;
    public string colorProperty = "_Color";

    private MeshRenderer meshRenderer;

    public override void setColor(Color c)
    {
        if (meshRenderer == null) {
            meshRenderer = gameObject.GetComponent<MeshRenderer> ();
        }
        // Reading materials gives this renderer its own material instances, so the change does not
        // reach other renderers sharing the material.
        if (materialIndex >= 0 && materialIndex < meshRenderer.materials.Length && meshRenderer.materials [materialIndex].HasProperty (colorProperty)) {
            color = c;
            meshRenderer.materials [materialIndex].SetColor (colorProperty, color);
        }
    }

    public override void setColor(float r, float g, float b)
    {
        if (meshRenderer == null)
        {
            meshRenderer = gameObject.GetComponent<MeshRenderer>();
        }
        if (materialIndex >= 0 && materialIndex < meshRenderer.materials.Length && meshRenderer.materials[materialIndex].HasProperty(colorProperty))
        {
            // RGB is clamped to 0..1 and alpha is taken from the material's current colour. For
            // example, (1.2, -0.1, 0.5) sets (1, 0, 0.5) and keeps the existing transparency.
            color.r = Mathf.Clamp01(r);
            color.g = Mathf.Clamp01(g);
            color.b = Mathf.Clamp01(b);
            color.a = meshRenderer.materials[materialIndex].GetColor(colorProperty).a;
            meshRenderer.materials[materialIndex].SetColor(colorProperty, color);
        }
    }

    public override void setAlpha(float a)
    {
        if (meshRenderer == null) {
            meshRenderer = gameObject.GetComponent<MeshRenderer> ();
        }
		if (materialIndex >= 0 && materialIndex < meshRenderer.materials.Length && meshRenderer.materials [materialIndex].HasProperty (colorProperty)) {
            Color c = meshRenderer.materials [materialIndex].GetColor (colorProperty);
            c.a = Mathf.Clamp01 (a);
            meshRenderer.materials [materialIndex].SetColor (colorProperty, c);
        }
    }

    public override Color getColor()
    {
        if (meshRenderer == null) {
            meshRenderer = gameObject.GetComponent<MeshRenderer> ();
        }
		if (materialIndex >= 0 && materialIndex < meshRenderer.materials.Length && meshRenderer.materials [materialIndex].HasProperty (colorProperty)) {
            return meshRenderer.materials [materialIndex].GetColor (colorProperty);
        }
        // An unusable slot reads as transparent black, so AddColor then starts from zero.
        return new Color(0, 0, 0, 0);
    }
}
