// Stand-in for UnityEngine.Screen (Unity engine): the size StandIn.Player.SetScreen gives.
namespace UnityEngine
{
    public static class Screen
    {
        internal static int Width = 1080;
        internal static int Height = 1920;

        public static int width => Width;
        public static int height => Height;
    }
}
