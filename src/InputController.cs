/*
 * Turns the primary pointer and the Lean Touch finger count into one of three input modes each
 * frame, and reports tapped or dragged tiles as integer grid coordinates through OnTileTouched.
 * Update first classifies the frame in DetectCurrentMode and then acts on that mode. In Idle, only
 * a release can color a tile. In Coloring, each newly entered tile under a held pointer is
 * reported. Moving does nothing here. The mode is a static field that the camera mover reads, and
 * zoom arrives through LeanCameraZoomSmoothExtended.OnZoomChanged, so coloring needs the zoom
 * ratio captured at press to be below 0.75.
 */
using UnityEngine;
using System;

public class InputController : MonoBehaviour
{
    /// <summary>
    /// Both events default to no-op handlers, so invoking them never throws when nobody has
    /// subscribed.
    /// </summary>
    public static System.Action<IntVector2> OnTileTouched = (a) => { };
    public static System.Action<InputMode, InputMode> OnInputModeChanged = (a, b) => { };

    [SerializeField]
    private LeanCameraZoomSmoothExtended cameraZoomer;

    /// <summary>
    /// This wraps MonoBehaviour.enabled, so disabling input stops Update and also unsubscribes from
    /// the zoom and palette events in OnDisable.
    /// </summary>
    public bool IsInputEnable { get { return enabled; } set { enabled = value; } }

    /// <summary>
    /// This is static and shared: LeanCameraMoveSmoothExtended reads it every LateUpdate to decide
    /// whether to drag or glide.
    /// </summary>
    public static InputMode CurrentInputMode;
    private float touchDuration;
    private IntVector2 currentTile = new IntVector2(int.MinValue, int.MinValue);
    /// <summary>
    /// It starts at a coordinate no tile reaches, so the first tile a drag enters always differs
    /// from it and is reported.
    /// </summary>
    private IntVector2 lastTile = new IntVector2(int.MaxValue, int.MaxValue);

    /// <summary>
    /// This is the number of seconds a press must last before it can become coloring. On an already
    /// correct tile it is 0.14 + 0.21 = 0.35 s.
    /// </summary>
    private const float touchToDragThreshold = 0.14f;
    /// <summary>
    /// This is the zoom ratio (current zoom divided by the default zoom) below which touches may
    /// color. At 1.0, fully zoomed out, they may not.
    /// </summary>
    private const float zoomColoringThreshold = 0.75f;

    private float zoomOrthographicSize = 100;
    /// <summary>
    /// The ratio starts at 1, so input counts as fully zoomed out until the first zoom event.
    /// </summary>
    private float zoomPercentSize = 1;
    /// <summary>
    /// The zoom ratio is captured at press time, so pinching during a touch doesn't change whether
    /// that touch may color.
    /// </summary>
    private float zoomOnMouseDown;
    /// <summary>
    /// Set once two or more fingers are down and cleared only when all fingers lift, so the release
    /// after a pinch is not treated as a tap that zooms.
    /// </summary>
    private bool wasDoubleTouch;

    private Vector3 touchStartPosition;
    /// <summary>
    /// Set on each press and cleared by OnGridGenerated, so a release from before a new grid cannot
    /// trigger the zoom jump.
    /// </summary>
    private bool allowZoomToStartPosition;
    /// <summary>
    /// Set by ZoomToStartPosition and cleared on the next press. While it is true, a release does
    /// not color a tile.
    /// </summary>
    private bool zoomedToStartPosition;
    private ArtTexture artTexture;
    private InputMode previousMode;
    private bool isEraserSelected;

    private void OnEnable()
    {
        LeanCameraZoomSmoothExtended.OnZoomChanged += OnZoomChanged;
        ColorPalette.OnColorSelected += OnColorSelected;
    }

    private void OnDisable()
    {
        LeanCameraZoomSmoothExtended.OnZoomChanged -= OnZoomChanged;
        ColorPalette.OnColorSelected -= OnColorSelected;
    }

    private void OnZoomChanged(float ortographicSize, float percentSize)
    {
        zoomOrthographicSize = ortographicSize;
        zoomPercentSize = percentSize;
    }

    /// <summary>
    /// Callers invoke this after a grid is built. In Sandbox mode the camera jumps to the start
    /// zoom straight away.
    /// </summary>
    public void OnGridGenerated(int width, int height)
    {
        allowZoomToStartPosition = false;
        if (GameDirector.CurrentGameMode == GameMode.Sandbox)
        {
            ZoomToStartPosition();
        }
    }

    private void OnColorSelected(Color color, bool isEraser)
    {
        // While the eraser is chosen, a correct tile no longer gets the longer hold threshold.
        isEraserSelected = isEraser;
    }

    void Update()
    {
        // The mode must be settled first, because a press, a mode switch and a release can all
        // fall in the same frame.
        DetectCurrentMode();
        switch (CurrentInputMode)
        {
            case InputMode.Idle:
                // In Idle, a short tap still colors one tile on release, provided the zoom at
                // press allowed coloring.
                ProcessColoringModeUp();
                break;
            case InputMode.Coloring:
                ProcessColoringModeDrag();
                ProcessColoringModeUp();
                break;
            case InputMode.Moving:
                ProcessMovingMode();
                break;
            default:
                break;
        }
        // A tap that finishes the picture starts the timelapse, which turns input off in this Update.
        if (IsInputEnable)
        {
            ProcessZoomToStartPosition();
        }
    }

    private void ProcessZoomToStartPosition()
    {
        if (Input.GetMouseButtonDown(0))
        {
            allowZoomToStartPosition = true;
            zoomedToStartPosition = false;
        }
        // The jump only happens on a release with no second finger seen, at a zoom ratio of at
        // least 0.99, outside UI, and after a press that came since the last grid generation.
        if (Input.GetMouseButtonUp(0)
            && allowZoomToStartPosition
            && !wasDoubleTouch
            && zoomPercentSize >= 0.99f
            && !Lean.Touch.LeanTouch.PointOverGui(Input.mousePosition))
        {
            ZoomToStartPosition();
        }
    }

    private void ProcessColoringModeDrag()
    {
        if (Input.GetMouseButton(0) && !Lean.Touch.LeanTouch.PointOverGui(Input.mousePosition))
        {
            currentTile = GetCurrentTileCoordinates();
            // Only entering a new tile is reported, so holding still over one tile fires once.
            if (!currentTile.Equals(lastTile))
            {
                OnTileTouched(currentTile);
                lastTile = currentTile;
            }
        }
    }

    void ProcessColoringModeUp()
    {
        if (Input.GetMouseButtonUp(0)
            && !zoomedToStartPosition
            && !Lean.Touch.LeanTouch.PointOverGui(Input.mousePosition)
            && (IsZoomForColoring(zoomOnMouseDown)))
        {
            // Unlike the drag path, this reports the tile even when it equals lastTile.
            currentTile = GetCurrentTileCoordinates();
            OnTileTouched(currentTile);
            lastTile = currentTile;
        }
    }

    void ProcessMovingMode()
    { }

    /// <summary>
    /// Zero fingers gives Idle and two or more gives Moving. With one pointer held, Idle becomes
    /// Coloring after the hold threshold if the zoom at press allowed it. It becomes Moving on
    /// enough travel before that threshold, when the zoom at press was too far out, or at once when
    /// the touched tile is reported empty. Within one touch the mode only ever leaves Idle.
    /// </summary>
    void DetectCurrentMode()
    {
        bool isTileTouchedCorrectForColoring = false;
        bool isTileTouchedCorrect = false;

        int touchedFingersCount = Lean.Touch.LeanTouch.Fingers.Count;

        //if no fingers/clicks - we are idling
        if (touchedFingersCount == 0)
        {
            CurrentInputMode = InputMode.Idle;
            wasDoubleTouch = false;
        }
        //if there are 2 and more fingers - go moving
        else if (touchedFingersCount >= 2)
        {
            touchDuration = 0;
            wasDoubleTouch = true;
            CurrentInputMode = InputMode.Moving;
        }

        if (Input.GetMouseButtonDown(0))
        {
            touchDuration = 0;
            zoomOnMouseDown = zoomPercentSize;
            touchStartPosition = Input.mousePosition;
        }
        else if (Input.GetMouseButton(0))
        {
            touchDuration += Time.deltaTime;

            // Tile checks run only in the zero-valued GameMode with an ArtTexture set. Otherwise
            // both flags stay false and the plain 0.14 s threshold applies.
            if (GameDirector.CurrentGameMode == default(GameMode) && artTexture != null)
            {
                isTileTouchedCorrectForColoring = artTexture.IsTileEmpty(GetCurrentTileCoordinates());
                isTileTouchedCorrect = (GameDirector.CurrentGameMode == GameMode.Sandbox) ? false : artTexture.IsTileCorrect(GetCurrentTileCoordinates()) && !isEraserSelected;
            }

            if (CurrentInputMode == InputMode.Idle && IsTouchingLongEnough(touchDuration, isTileTouchedCorrect) && IsZoomForColoring(zoomOnMouseDown))
            {
                CurrentInputMode = InputMode.Coloring;
            }

            //if camera is draged
            if ((CurrentInputMode == InputMode.Idle && !IsTouchingLongEnough(touchDuration, isTileTouchedCorrect))
                || ((isTileTouchedCorrectForColoring && CurrentInputMode != InputMode.Coloring) || !IsZoomForColoring(zoomOnMouseDown)))
            {
                // The travel limit is a sixth of the EventSystem drag threshold, so a 12 px
                // threshold switches to Moving after more than 2 px of travel.
                float dragDistanceThreshold = UnityEngine.EventSystems.EventSystem.current.pixelDragThreshold / 6f;
                if (Vector3.Distance(touchStartPosition, Input.mousePosition) > dragDistanceThreshold || isTileTouchedCorrectForColoring)
                {
                    CurrentInputMode = InputMode.Moving;
                }
            }
        }

        // This fires once per transition, passing the old mode and then the new one.
        if (previousMode != CurrentInputMode)
        {
            OnInputModeChanged(previousMode, CurrentInputMode);
        }
        previousMode = CurrentInputMode;
    }

    bool IsTouchingLongEnough(float touchDuration, bool isTouchingCorrectTile)
    {
        if (isTouchingCorrectTile)
        {
            return touchDuration >= touchToDragThreshold + 0.21f;
        }
        else
        {
            return touchDuration >= touchToDragThreshold;
        }
    }

    bool IsZoomForColoring(float zoomPercent)
    {
        // The comparison is strict: at exactly 0.75, coloring is not allowed.
        return zoomPercent < zoomColoringThreshold;
    }

    void ZoomToStartPosition()
    {
        zoomedToStartPosition = true;
        cameraZoomer.ZoomToStartPosition();
    }

    private IntVector2 GetCurrentTileCoordinates()
    {
        // Tiles are taken as one world unit each with tile (0,0) at the origin. Flooring rounds
        // negatives down, so x = -0.3 gives tile -1.
        Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        return new IntVector2(Mathf.FloorToInt(mousePos.x), Mathf.FloorToInt(mousePos.y));
    }

    public void SetArtTexture(ArtTexture artTexture)
    {
        // Until this is called, the tile checks in DetectCurrentMode are skipped.
        this.artTexture = artTexture;
    }

    public enum InputMode
    {
        Idle,
        Moving,
        Coloring
    }
}
