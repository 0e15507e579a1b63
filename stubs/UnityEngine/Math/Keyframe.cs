// Stand-in for Unity's UnityEngine.Keyframe: one key of an AnimationCurve (time, value and the
// slopes into and out of the key), written for this project's build. The values are kept in the
// engine's serialized fields, so a curve written in a prefab or scene file has its keys.
namespace UnityEngine
{
    public struct Keyframe
    {
        private float m_Time;
        private float m_Value;
        private float m_InTangent;
        private float m_OutTangent;

        public float time { get { return m_Time; } set { m_Time = value; } }
        public float value { get { return m_Value; } set { m_Value = value; } }
        /// <summary>Slope of the curve arriving at the key (value per unit of time).</summary>
        public float inTangent { get { return m_InTangent; } set { m_InTangent = value; } }
        /// <summary>Slope of the curve leaving the key (value per unit of time).</summary>
        public float outTangent { get { return m_OutTangent; } set { m_OutTangent = value; } }
    }
}
