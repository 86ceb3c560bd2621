// Stand-in for Lean.Touch.LeanCameraZoom (Lean Touch): pinch changes the orthographic size.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Lean.Touch
{
    public class LeanCameraZoom : MonoBehaviour
    {
        public Camera Camera;
        public float Zoom = 5;
        public float ZoomMin = 1;
        public float ZoomMax = 100;

        protected virtual void LateUpdate()
        {
            if (!LeanTouch.GetCamera(ref Camera, gameObject))
            {
                return;
            }
            List<LeanFinger> fingers = LeanTouch.Fingers;
            if (fingers.Count >= 2 && !LeanTouch.PointOverGui(fingers[0].ScreenPosition))
            {
                float previous = Distance(fingers[0].LastScreenPosition, fingers[1].LastScreenPosition);
                float current = Distance(fingers[0].ScreenPosition, fingers[1].ScreenPosition);
                if (previous > 0 && current > 0)
                {
                    Zoom *= previous / current;
                }
            }
            Zoom = Mathf.Clamp(Zoom, ZoomMin, ZoomMax);
            SetZoom(Zoom);
        }

        protected virtual void SetZoom(float current)
        {
            if (Camera != null)
            {
                Camera.orthographicSize = current;
            }
        }

        private static float Distance(Vector2 a, Vector2 b)
        {
            return (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
        }
    }
}
