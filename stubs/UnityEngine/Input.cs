// Stand-in for UnityEngine.Input (Unity engine): the mouse state StandIn.Player sets for the frame.
namespace UnityEngine
{
    public static class Input
    {
        internal static Vector3 Mouse;
        internal static bool Button;
        private static bool previous;
        private static bool down;
        private static bool up;

        public static Vector3 mousePosition => Mouse;

        public static bool GetMouseButton(int button) => button == 0 && Button;

        public static bool GetMouseButtonDown(int button) => button == 0 && down;

        public static bool GetMouseButtonUp(int button) => button == 0 && up;

        internal static void BeginFrame()
        {
            down = Button && !previous;
            up = !Button && previous;
            previous = Button;
        }

        internal static void Reset()
        {
            Mouse = Vector3.zero;
            Button = previous = down = up = false;
        }
    }
}
