// Stand-in for UnityEngine.Time (Unity engine): game time advanced by StandIn.Player.Frame.
namespace UnityEngine
{
    public static class Time
    {
        internal static double Now;
        internal static double UnscaledNow;
        private static float delta;
        private static float unscaledDelta;
        private static float smoothDelta;
        private static int frames;

        public static float time => (float)Now;
        public static float unscaledTime => (float)UnscaledNow;
        public static float deltaTime => delta;
        public static float unscaledDeltaTime => unscaledDelta;
        public static float smoothDeltaTime => smoothDelta;
        public static int frameCount => frames;
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;

        internal static void Advance(float dt)
        {
            frames++;
            unscaledDelta = dt;
            delta = dt * timeScale;
            smoothDelta = frames == 1 ? delta : smoothDelta + (delta - smoothDelta) * 0.2f;
            Now += delta;
            UnscaledNow += dt;
        }

        internal static void Reset()
        {
            Now = UnscaledNow = 0;
            delta = unscaledDelta = smoothDelta = 0f;
            frames = 0;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
        }
    }
}
