// Stand-in for Lean.Touch.LeanCameraMove (Lean Touch): dragging fingers pan the camera so the picture follows them.
using System.Collections.Generic;
using UnityEngine;

namespace Lean.Touch
{
    public class LeanCameraMove : MonoBehaviour
    {
        public Camera Camera;
        public float Sensitivity = 1;

        protected virtual void LateUpdate()
        {
            List<LeanFinger> fingers = LeanTouch.Fingers;
            if (fingers.Count == 0 || LeanTouch.PointOverGui(fingers[0].ScreenPosition) || !LeanTouch.GetCamera(ref Camera, gameObject))
            {
                return;
            }
            float x = 0, y = 0, dx = 0, dy = 0;
            foreach (LeanFinger finger in fingers)
            {
                x += finger.ScreenPosition.x;
                y += finger.ScreenPosition.y;
                dx += finger.ScreenPosition.x - finger.LastScreenPosition.x;
                dy += finger.ScreenPosition.y - finger.LastScreenPosition.y;
            }
            x /= fingers.Count;
            y /= fingers.Count;
            dx /= fingers.Count;
            dy /= fingers.Count;
            Vector3 now = Camera.ScreenToWorldPoint(new Vector3(x, y, 10));
            Vector3 before = Camera.ScreenToWorldPoint(new Vector3(x - dx, y - dy, 10));
            Camera.transform.position = Camera.transform.position - (now - before) * Sensitivity;
        }
    }
}
