// Stand-in for UnityEngine.Application (Unity engine): paths and platform from StandIn.Player.
using System;
using StandIn;

namespace UnityEngine
{
    public static class Application
    {
        public static string persistentDataPath => Player.DataPath;
        public static bool isEditor => Player.IsEditor;
        public static RuntimePlatform platform => Player.Platform;
        public static string identifier => "com.standin.colorbynumber";

        public static void OpenURL(string url)
        {
            Console.WriteLine("[OpenURL] " + url);
        }

        public static void Quit()
        {
            Player.QuitRequested = true;
        }
    }
}
