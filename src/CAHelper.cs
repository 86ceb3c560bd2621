using UnityEngine;

public static class CAHelper
{
    /// <summary>
    /// Reports that a pinch changed the zoom (a zoom other than the default and the tap-to-start ones) and
    /// returns true once that is reported; false while the zoom is still one of those two.
    /// </summary>
    public static bool TryReportPinchZoom(float zoom, float defaultZoom, float startZoom)
    {
        if (Mathf.Approximately(zoom, defaultZoom) || Mathf.Approximately(zoom, startZoom))
        {
            return false;
        }
        SelbeDor.Onboarding.Milestones.PinchZoomUsed.LogEvent();
        return true;
    }
}
