// Stand-in for the Unity engine: Time, advanced by the player loop at a fixed step.
namespace UnityEngine
{
    public static class Time
    {
        static float scale = 1f;
        static float frameDelta;
        internal static bool inFixed;

        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// This advances only by each step, not by wall-clock time as in Unity.
        /// </summary>
        public static float realtimeSinceStartup { get; private set; }
        public static float fixedDeltaTime { get; set; } = 1f / 60f;
        public static int frameCount { get; private set; }
        public static float deltaTime => inFixed ? fixedDeltaTime : frameDelta;

        public static float timeScale
        {
            get { return scale; }
            set { scale = value < 0f ? 0f : value; }
        }

        internal static void Advance(float step)
        {
            frameCount++;
            unscaledDeltaTime = step;
            frameDelta = step * scale;
            time += frameDelta;
            unscaledTime += step;
            realtimeSinceStartup += step;
        }
    }
}
