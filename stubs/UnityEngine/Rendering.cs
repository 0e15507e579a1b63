// Stand-in for Unity's renderers (Renderer, SpriteRenderer, MeshRenderer) and Material, written
// for this project's build. Nothing is drawn: they keep what the game sets (sprite, colour, order,
// visibility, material colours).

namespace UnityEngine
{
    /// <summary>A material's named colour properties (those its shader has, e.g. "_Color").</summary>
    public class Material : Object
    {
        [SerializeField]
        private string[] m_ColorNames = { "_Color" };
        [SerializeField]
        private Color[] m_Colors = { Color.white };

        public Material(Material source)
        {
            name = source.name;
            m_ColorNames = (string[])source.m_ColorNames.Clone();
            m_Colors = (Color[])source.m_Colors.Clone();
        }

        private Material()
        {
        }

        public bool HasProperty(string name)
        {
            return System.Array.IndexOf(m_ColorNames, name) >= 0;
        }

        public Color GetColor(string name)
        {
            int i = System.Array.IndexOf(m_ColorNames, name);
            return i >= 0 ? m_Colors[i] : Color.clear;
        }

        public void SetColor(string name, Color value)
        {
            int i = System.Array.IndexOf(m_ColorNames, name);
            if (i >= 0)
            {
                m_Colors[i] = value;
            }
        }
    }

    public class Renderer : Component
    {
        private bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
            set { m_enabled = value; }
        }

        [SerializeField]
        private Material[] m_Materials = new Material[0];
        [System.NonSerialized]
        private Material[] m_instances;

        /// <summary>This renderer's own copies of its materials, made on first use.</summary>
        public Material[] materials
        {
            get
            {
                if (m_instances == null)
                {
                    m_instances = new Material[m_Materials.Length];
                    for (int i = 0; i < m_Materials.Length; ++i)
                    {
                        m_instances[i] = m_Materials[i] != null ? new Material(m_Materials[i]) : null;
                    }
                }
                return (Material[])m_instances.Clone();
            }
        }

        public int sortingOrder { get; set; }

        public string sortingLayerName { get; set; }

        public virtual Bounds bounds
        {
            // Gives a box of zero size at the object's position, so a MeshRenderer's bounds here
            // never cover its mesh, unlike Unity, which returns the world-space box around what
            // the renderer draws.
            get { return new Bounds(transform.position, Vector3.zero); }
        }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }

        public Color color { get; set; } = Color.white;

        public override Bounds bounds
        {
            get
            {
                if (sprite == null)
                {
                    return base.bounds;
                }
                Bounds b = sprite.bounds;
                Vector3 s = transform.lossyScale;
                // The sprite's box is scaled and moved but not turned, unlike Unity, whose bounds
                // enclose the rotated sprite.
                return new Bounds(transform.TransformPoint(b.center), new Vector3(b.size.x * s.x, b.size.y * s.y, b.size.z * s.z));
            }
        }
    }

    public sealed class MeshRenderer : Renderer
    {
    }
}
