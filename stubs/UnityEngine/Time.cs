// Stand-in for Unity's Time, written for this project's build. Each frame of the stand-in's
// player loop advances time by one fixed step, so runs are repeatable.
namespace UnityEngine
{
    public static class Time
    {
        public const float Step = 1.0f / 60.0f;

        public static float time { get; private set; }

        public static float deltaTime { get; private set; }

        public static float unscaledTime { get; private set; }

        public static float unscaledDeltaTime { get; private set; }

        public static float realtimeSinceStartup
        {
            get { return unscaledTime; }
        }

        public static int frameCount { get; private set; }

        internal static void Advance()
        {
            frameCount++;
            unscaledDeltaTime = Step;
            unscaledTime += Step;
            deltaTime = Step;
            time += deltaTime;
        }

        internal static void Reset()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = 0.0f;
            frameCount = 0;
        }
    }
}
