// Stand-in for Unity's UnityEngine.Bounds: an axis-aligned box given by its centre and size, with
// the members this project's code reads (through Renderer.bounds), written for this project's build.
using System.Globalization;

namespace UnityEngine
{
    public struct Bounds
    {
        private Vector3 m_center;
        private Vector3 m_extents;

        public Bounds(Vector3 center, Vector3 size)
        {
            m_center = center;
            m_extents = size * 0.5f;
        }

        public Vector3 center
        {
            get { return m_center; }
            set { m_center = value; }
        }

        /// <summary>The full edge lengths (twice the extents).</summary>
        public Vector3 size
        {
            get { return m_extents * 2f; }
            set { m_extents = value * 0.5f; }
        }

        /// <summary>Half the size: the distance from the centre to each face.</summary>
        public Vector3 extents
        {
            get { return m_extents; }
            set { m_extents = value; }
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "Center: {0}, Extents: {1}", m_center, m_extents);
        }
    }
}
