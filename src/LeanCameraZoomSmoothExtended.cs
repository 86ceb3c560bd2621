/*
 * Smooths Lean Touch's LeanCameraZoom toward its target and sets the zoom range from each new
 * grid. The grid width becomes both the default and the maximum zoom, and the camera is recentered
 * horizontally. Every SetZoom broadcasts the value and its ratio to the default through
 * OnZoomChanged, which InputController uses to gate coloring. ZoomToStartPosition targets a fixed
 * zoom of 10. Art completion or the HUD's back-to-preview event restores the default, and while
 * art is open a pinch report is tried each frame until it succeeds.
 */
using Lean.Touch;
using UnityEngine;
using SelbeDor;
using System;

public class LeanCameraZoomSmoothExtended : LeanCameraZoom
{
    public static System.Action<float, float> OnZoomChanged = (a, b) => { };
    public static System.Action OnZoomToStartPosition = () => { };

    [Tooltip("How quickly the zoom reaches the target value")]
    [SerializeField]
    private float Dampening = 10.0f;

    /// <summary>
    /// This holds the grid width. It serves as the default zoom, the maximum zoom and the
    /// denominator of the reported ratio.
    /// </summary>
    private float defaultZoom;
    protected float currentZoom;
    private float startPositionZoom = 10;

    private bool trackAnalytics;

    private bool isPinchReported;

    private void OnEnable()
    {
        // Smoothing starts from the current target, so enabling the component doesn't animate a
        // jump.
        currentZoom = Zoom;
        GridGenerator.OnGridGenerated += OnGridGenerated;
        GameDirector.OnArtClosed += OnArtClosed;
        ArtTexture.OnArtCompleted += OnZoomOutToPreview;
        UIGameplayHUD.OnBackToPreview += OnZoomOutToPreview;
    }

    private void OnDisable()
    {
        GridGenerator.OnGridGenerated -= OnGridGenerated;
        GameDirector.OnArtClosed -= OnArtClosed;
        ArtTexture.OnArtCompleted -= OnZoomOutToPreview;
        UIGameplayHUD.OnBackToPreview -= OnZoomOutToPreview;
    }

    private void OnGridGenerated(int width, int height)
    {
        SetDefaultZoom(width);
        trackAnalytics = true;
    }

    private void OnArtClosed()
    {
        trackAnalytics = false;
    }

    private void OnZoomOutToPreview()
    {
        // This reapplies the stored default. The cast loses nothing, because defaultZoom is only
        // ever set from an int.
        SetDefaultZoom((int)defaultZoom);
    }

    private void SetDefaultZoom(int width)
    {
        defaultZoom = width;
        // Target, camera and currentZoom all get the same value, so LateUpdate's lerp has nothing
        // left to animate and the change is immediate. ZoomMax caps zooming out at the grid width.
        Zoom = defaultZoom;
        this.SetZoom(defaultZoom);
        ZoomMax = defaultZoom;
        currentZoom = defaultZoom;
        RecenterCamera();
    }

    private void RecenterCamera()
    {
        // Here x = width / 2 in float, so a width of 15 gives 7.5.
        Camera.transform.position = new Vector3(defaultZoom / 2, Camera.transform.position.y, Camera.transform.position.z);
    }

    protected override void SetZoom(float current)
    {
        base.SetZoom(current);

        OnZoomChanged(current, current / defaultZoom);
    }

    public void ZoomToStartPosition()
    {
        // currentZoom is left as it was, so on the next LateUpdate the smoothing moves from that
        // value toward 10.
        Zoom = startPositionZoom;
        this.SetZoom(startPositionZoom);
        OnZoomToStartPosition();
        Onboarding.Milestones.PictureZoomed.LogEvent();
    }

    protected override void LateUpdate()
    {
        if (LeanTouch.GetCamera(ref Camera, gameObject) == true)
        {
            base.LateUpdate();
            float factor = LeanTouch.GetDampenFactor(Dampening, Time.deltaTime);
            // The damped lerp moves currentZoom a frame-rate-dependent fraction of the way to the
            // target on each LateUpdate.
            currentZoom = Mathf.Lerp(currentZoom, Zoom, factor);
            this.SetZoom(currentZoom);
        }
    }

    void Update()
    {
        if (trackAnalytics && !isPinchReported)
        {
            // Once a report succeeds, the flag stays true and nothing here resets it, so the pinch
            // is reported at most once per component.
            isPinchReported = CAHelper.TryReportPinchZoom(Zoom, defaultZoom, startPositionZoom);
        }
    }
}
