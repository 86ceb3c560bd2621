/*
 * Back button for gameplay. When the zoom reaches 99% or more, the view counts as preview and Back
 * closes the art; otherwise Back raises OnBackToPreview.
 */
using System;
using UnityEngine;

public class UIGameplayHUD : MonoBehaviour
{
    /// <summary>
    /// Starts as an empty delegate, so Invoke needs no null check even when nothing is subscribed.
    /// </summary>
    public static Action OnBackToPreview = () => { };

    /// <summary>
    /// False until the first zoom event, so an early Back raises OnBackToPreview.
    /// </summary>
    private bool isPreviewMode;

    private void OnEnable()
    {
        LeanCameraZoomSmoothExtended.OnZoomChanged += OnZoomChanged;
    }

    private void OnDisable()
    {
        LeanCameraZoomSmoothExtended.OnZoomChanged -= OnZoomChanged;
    }

    private void OnZoomChanged(float ortographicSize, float percentSize)
    {
        isPreviewMode = percentSize >= 0.99f;
    }

    public void OnButtonBack()
    {
        if(isPreviewMode)
        {
            GameDirector.Instance.CloseArt();
        }
        else
        {
            OnBackToPreview.Invoke();
        }
    }
}
