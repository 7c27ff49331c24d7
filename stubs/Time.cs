// Stand-in for UnityEngine.Time: the clock that StandIn.Step advances.
namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime;
        public static float time;
        public static float unscaledTime;
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static int frameCount;

        public static float realtimeSinceStartup
        {
            // Gives the stepped unscaled clock, unlike Unity, which reads real elapsed time.
            get { return unscaledTime; }
        }

        internal static void Advance(float aDelta)
        {
            unscaledTime += aDelta;
            deltaTime = aDelta * timeScale;
            time += deltaTime;
            frameCount++;
        }

        internal static void ResetState()
        {
            deltaTime = time = unscaledTime = 0f;
            timeScale = 1f;
            frameCount = 0;
        }
    }
}
