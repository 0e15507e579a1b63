// Stand-in for Unity's UnityEngine.Keyframe: one key of an AnimationCurve (time, value and the
// slopes into and out of the key), written for this project's build.
namespace UnityEngine
{
    public struct Keyframe
    {
        public float time { get; set; }
        public float value { get; set; }
        /// <summary>Slope of the curve arriving at the key (value per unit of time).</summary>
        public float inTangent { get; set; }
        /// <summary>Slope of the curve leaving the key (value per unit of time).</summary>
        public float outTangent { get; set; }
    }
}
