// Stand-in for Unity's UnityEngine.AnimationCurve: a curve through keyframes, evaluated by cubic
// Hermite interpolation between neighbouring keys, written for this project's build.
using System;
using System.Linq;

namespace UnityEngine
{
    [Serializable]
    public class AnimationCurve
    {
        private Keyframe[] m_keys;

        public AnimationCurve()
        {
            m_keys = new Keyframe[0];
        }

        /// <summary>
        /// The curve's value at a time. Before the first key and after the last the end value holds;
        /// between two keys the Hermite cubic through their values and tangents is used, and an
        /// infinite tangent makes the segment a step holding the left key's value. No keys give 0.
        /// </summary>
        public float Evaluate(float time)
        {
            int n = m_keys.Length;
            if (n == 0)
                return 0f;
            if (n == 1 || time <= m_keys[0].time)
                return m_keys[0].value;
            if (time >= m_keys[n - 1].time)
                return m_keys[n - 1].value;

            int i = 0;
            while (i < n - 2 && time >= m_keys[i + 1].time)
                i++;
            Keyframe k0 = m_keys[i];
            Keyframe k1 = m_keys[i + 1];

            float span = k1.time - k0.time;
            if (span <= 0f)
                return k1.value;
            if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent))
                return k0.value;

            float s = (time - k0.time) / span;
            float s2 = s * s;
            float s3 = s2 * s;
            float h00 = 2f * s3 - 3f * s2 + 1f;
            float h10 = s3 - 2f * s2 + s;
            float h01 = -2f * s3 + 3f * s2;
            float h11 = s3 - s2;
            return h00 * k0.value + h10 * span * k0.outTangent + h01 * k1.value + h11 * span * k1.inTangent;
        }
    }
}
