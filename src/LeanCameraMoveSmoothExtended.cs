/*
 * Pans the camera over a width-by-height grid, building on Lean Touch's LeanCameraMove with
 * inertia and bounds. Each LateUpdate lets the base class drag only while
 * InputController.CurrentInputMode is Moving, and records the frame's displacement while the
 * pointer is held. Once the mode returns to Idle, the camera glides on that displacement. After a
 * new grid from GridGenerator.OnGridGenerated it recenters once, then it clamps the position to
 * the grid and logs onboarding milestones for one- and two-finger drags.
 */
using Lean.Touch;
using UnityEngine;

public class LeanCameraMoveSmoothExtended : LeanCameraMove
{
    private Vector3 velocity;
    private float inertiaTimer;
    private bool centerCamera;
    private int width;
    private int height;
    /// <summary>
    /// Clamping is skipped until this passes clampDelay (0.5 s). It resets on every new grid and on
    /// recentering.
    /// </summary>
    private float clampTimer;

    private float minVelocityForInertia = 0.1f;
    private float inertiaDuration = 1.4f;
    private float inertiaFactor = 0.67f;
    /// <summary>
    /// This shifts both the recentered position and the vertical bounds two units downward.
    /// </summary>
    private float cameraOffset = -2;
    private float clampDelay = 0.5f;

    private void OnEnable()
    {
        GridGenerator.OnGridGenerated += OnGridGenerated;
    }

    private void OnDisable()
    {
        GridGenerator.OnGridGenerated -= OnGridGenerated;
    }

    void OnGridGenerated(int width, int height)
    {
        this.width = width;
        this.height = height;
        centerCamera = true;
        clampTimer = 0;
    }

    protected override void LateUpdate()
    {
        Vector3 previousPosition = Camera.transform.localPosition;
        if (InputController.CurrentInputMode == InputController.InputMode.Moving)
        {
            base.LateUpdate();
        }
        if (Input.GetMouseButton(0))
        {
            // Velocity is the last held frame's displacement. It is kept unchanged through frames
            // where the button is up.
            velocity = Camera.transform.localPosition - previousPosition;
        }
        ProcessInertia(previousPosition);

        if (centerCamera)
        {
            clampTimer = 0;
            // width / 2 uses integer division, so a width of 15 gives x = 7. Z is fixed at -10.
            Camera.transform.position = new Vector3(width / 2, height / 2 + cameraOffset, -10);
            centerCamera = false;
        }

        ClampCamera();

        // previousPosition was read before every move this frame, so the distance includes drag,
        // inertia, centering and clamping.
        ReportAnalytics(previousPosition);
    }

    /// <summary>
    /// Inertia runs only in Idle, and any other mode resets the timer. Each frame the camera moves
    /// by 0.67 of the velocity, and the velocity is lerped toward zero with t = timer / 1.4. At 0.7
    /// s this halves it each frame, and from 1.4 s t reaches 1, so it drops to zero.
    /// </summary>
    void ProcessInertia(Vector3 previousPosition)
    {
        if (InputController.CurrentInputMode == InputController.InputMode.Idle)
        {
            inertiaTimer += Time.smoothDeltaTime;
        }
        else
        {
            inertiaTimer = 0;
            return;
        }

        if (velocity.magnitude > minVelocityForInertia)
        {
            Camera.transform.localPosition += velocity * inertiaFactor;
            float inertiaProgress = inertiaTimer / inertiaDuration;
            velocity = Vector3.Lerp(velocity, Vector3.zero, inertiaProgress);
        }
        else
        {
            velocity = Vector3.zero;
        }
    }

    private void ReportAnalytics(Vector3 previousPosition)
    {
        float distance = Vector3.Distance(previousPosition, Camera.transform.position);
        float delay = 0.1f;
        if (distance != 0)
        {
            // Only fingers held longer than 0.1 s count toward these milestones.
            if (Lean.Touch.LeanTouch.Fingers.Count == 1 && Lean.Touch.LeanTouch.Fingers[0].Age > delay)
            {
                SelbeDor.Onboarding.Milestones.PictureMovedByDragSingleFinger.LogEvent();
            }
            if (Lean.Touch.LeanTouch.Fingers.Count >= 2 && Lean.Touch.LeanTouch.Fingers[0].Age > delay)
            {
                SelbeDor.Onboarding.Milestones.PictureMovedByDragDoubleFingers.LogEvent();
            }
        }
    }

    /// <summary>
    /// The horizontal margin is orthographicSize/2 - 3. With size 20 and width 30, x is kept
    /// between 7.01 and 22.99. Vertically, with height 30, y is kept between 8.01 and 17.99.
    /// </summary>
    void ClampCamera()
    {
        clampTimer += Time.deltaTime;
        if (clampTimer < clampDelay)
        {
            return;
        }

        if (Camera.transform.position.x - (Camera.orthographicSize / 2 - 3) < 0)
        {
            Camera.transform.position = new Vector3(0.01f + (Camera.orthographicSize / 2 - 3), Camera.transform.position.y, Camera.transform.position.z);
        }
        if (Camera.transform.position.x + (Camera.orthographicSize / 2 - 3) > width)
        {
            Camera.transform.position = new Vector3(-0.01f + width - (Camera.orthographicSize / 2 - 3), Camera.transform.position.y, Camera.transform.position.z);
        }

        if (Camera.transform.position.y - Camera.orthographicSize / 2 < cameraOffset)
        {
            Camera.transform.position = new Vector3(Camera.transform.position.x, 0.01f + cameraOffset + Camera.orthographicSize / 2, Camera.transform.position.z);
        }
        if (Camera.transform.position.y - cameraOffset + Camera.orthographicSize / 2 > height)
        {
            Camera.transform.position = new Vector3(Camera.transform.position.x, -0.01f + height + cameraOffset - Camera.orthographicSize / 2, Camera.transform.position.z);
        }
    }
}
