// Stand-in for Unity's UnityEngine.UI mesh effects (VertexHelper, Shadow, Outline), written for
// this project's build. Nothing is drawn: a shadow keeps its offset.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>The mesh a graphic fills to be drawn; nothing is drawn here, so it holds none.</summary>
    public class VertexHelper
    {
        public void Clear()
        {
        }
    }

    public class Shadow : UIBehaviour
    {
        [SerializeField] private Vector2 m_EffectDistance = new Vector2(1.0f, -1.0f);

        public Vector2 effectDistance
        {
            get { return m_EffectDistance; }
            set { m_EffectDistance = value; }
        }
    }

    public class Outline : Shadow
    {
    }
}
