// Stand-in for Lean.Touch.LeanTouch (Lean Touch): fingers from the Host's input.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Lean.Touch
{
    public static class LeanTouch
    {
        private static readonly List<LeanFinger> fingers = new List<LeanFinger>();
        private static int updatedFrame = -1;

        /// <summary>One finger per position in StandIn.Player.Fingers, refreshed once per frame; a released finger stays listed in the frame it goes up.</summary>
        public static List<LeanFinger> Fingers
        {
            get
            {
                if (updatedFrame != Time.frameCount)
                {
                    updatedFrame = Time.frameCount;
                    Refresh();
                }
                return fingers;
            }
        }

        internal static void Reset()
        {
            fingers.Clear();
            updatedFrame = -1;
        }

        public static bool PointOverGui(Vector2 screenPosition)
        {
            return StandIn.Player.PointerOverGui;
        }

        public static bool GetCamera(ref Camera camera, GameObject gameObject = null)
        {
            if (camera == null)
            {
                camera = Camera.main;
            }
            return camera != null;
        }

        public static float GetDampenFactor(float dampening, float deltaTime)
        {
            return dampening < 0 ? 1 : 1 - (float)Math.Exp(-dampening * deltaTime);
        }

        private static void Refresh()
        {
            IReadOnlyList<Vector2> positions = StandIn.Player.Fingers;
            fingers.RemoveAll(f => f.Up);
            for (int i = positions.Count; i < fingers.Count; i++)
            {
                fingers[i].Up = true;
                fingers[i].LastScreenPosition = fingers[i].ScreenPosition;
            }
            for (int i = 0; i < positions.Count; i++)
            {
                if (i == fingers.Count)
                {
                    fingers.Add(new LeanFinger { DownTime = Time.time, ScreenPosition = positions[i] });
                }
                LeanFinger finger = fingers[i];
                finger.LastScreenPosition = finger.ScreenPosition;
                finger.ScreenPosition = positions[i];
                finger.Age = Time.time - finger.DownTime;
            }
        }
    }

    public class LeanFinger
    {
        public float Age;
        public Vector2 ScreenPosition;
        public Vector2 LastScreenPosition;
        internal float DownTime;
        internal bool Up;
    }
}
