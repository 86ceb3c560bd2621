// Stand-in for the Unity player (host entry): runs frames, delivers input, holds platform settings.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StandIn
{
    public static class Player
    {
        private static readonly List<Vector2> fingers = new List<Vector2>();
        private static string dataPath;
        private static bool paused;

        public static string DataPath
        {
            get
            {
                if (dataPath == null)
                {
                    DataPath = "save";
                }
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            set
            {
                dataPath = Path.GetFullPath(value);
                Directory.CreateDirectory(dataPath);
            }
        }

        public static string ResourcesPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");
        public static RuntimePlatform Platform { get; set; } = RuntimePlatform.LinuxPlayer;
        public static bool IsEditor { get; set; }
        public static bool PointerOverGui { get; set; }
        public static bool QuitRequested { get; internal set; }
        public static IReadOnlyList<Vector2> Fingers => fingers;

        public static IEnumerable<GameObject> AllGameObjects => Engine.Objects.FindAll(g => !g.destroyed);

        public static void Reset()
        {
            Engine.Reset();
            Time.Reset();
            Input.Reset();
            Resources.Reset();
            PlayerPrefs.Forget();
            fingers.Clear();
            Lean.Touch.LeanTouch.Reset();
            SetScreen(1080, 1920);
            Platform = RuntimePlatform.LinuxPlayer;
            IsEditor = false;
            PointerOverGui = false;
            QuitRequested = false;
            paused = false;
        }

        public static void SetScreen(int width, int height)
        {
            Screen.Width = width;
            Screen.Height = height;
        }

        public static GameObject CreateRoot(string name) => new GameObject(name, false, typeof(Transform));

        public static void RegisterResource(string path, Object obj) => Resources.Registered[path] = obj;

        public static void SetMouse(Vector2 position, bool down)
        {
            Input.Mouse = new Vector3(position.x, position.y, 0f);
            Input.Button = down;
        }

        public static void SetFingers(params Vector2[] positions)
        {
            fingers.Clear();
            fingers.AddRange(positions ?? new Vector2[0]);
        }

        public static void Frame(float deltaTime)
        {
            Time.Advance(deltaTime);
            Input.BeginFrame();
            MonoBehaviour[] all = Engine.Behaviours.ToArray();
            foreach (MonoBehaviour mb in all)
            {
                if (!mb.started && mb.awoken && !mb.destroyed && mb.isActiveAndEnabled)
                {
                    mb.started = true;
                    if (Engine.Call(mb, "Start") is System.Collections.IEnumerator routine)
                    {
                        mb.StartCoroutine(routine);
                    }
                }
            }
            Run(all, "Update");
            Scheduler.RunCoroutines();
            Scheduler.RunInvokes();
            Run(all, "LateUpdate");
            Engine.ProcessDestroy();
        }

        /// <summary>The app leaves (true) or returns (false); nothing is sent when it already has.</summary>
        public static void Pause(bool pause)
        {
            if (pause == paused)
            {
                return;
            }
            paused = pause;
            if (pause)
            {
                Broadcast("OnApplicationFocus", false);
                Broadcast("OnApplicationPause", true);
            }
            else
            {
                Broadcast("OnApplicationPause", false);
                Broadcast("OnApplicationFocus", true);
            }
        }

        public static void Quit() => Broadcast("OnApplicationQuit");

        private static void Run(MonoBehaviour[] all, string method)
        {
            foreach (MonoBehaviour mb in all)
            {
                if (mb.started && !mb.destroyed && mb.isActiveAndEnabled)
                {
                    Engine.Call(mb, method);
                }
            }
        }

        private static void Broadcast(string method, params object[] args)
        {
            foreach (MonoBehaviour mb in Engine.Behaviours.ToArray())
            {
                if (mb.awoken && !mb.destroyed && mb.go.activeInHierarchy)
                {
                    Engine.Call(mb, method, args);
                }
            }
        }
    }
}
