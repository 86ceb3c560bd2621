/*
 * Reacts to ad banner visibility by shrinking both cameras' viewport and lifting the scroll view.
 * It also sets the tagged director camera's background to one of four colors, depending on banner
 * position and whether an art is open. The art open and close events only flip a flag and refresh
 * the color.
 */
using JalvoVio;
using Sirenix.OdinInspector;
using UnityEngine;

public class BannerController : MonoBehaviour 
{
    [SerializeField]
    private Camera uiCamera;

    [SerializeField]
    private Camera gameCamera;

    [SerializeField]
    private RectTransform scrollView;

    [SerializeField]
    private Color bgArtSelectionUp;
    [SerializeField]
    private Color bgArtSelectionDown;
    [SerializeField]
    private Color bgPictureColoringUp;
    [SerializeField]
    private Color bgPictureColoringDown;

    private bool isBannerShow = false;

    /// <summary>
    /// This is the fraction of screen height the cameras keep while a banner shows. On iPhone X
    /// with a top banner it becomes 0.9.
    /// </summary>
    private float BANNER_CAMERA_VIEWPORTH = 0.92f;

    private bool isArtSelection = true;

    private Camera directorCamera;

    private void Start() {
        RefreshBarColor();
        if (PlatformRecognition.IsIPhoneX && ExpData.TopBanner) {
            BANNER_CAMERA_VIEWPORTH = 0.9f;
        }

        GameDirector.OnArtOpened += () => {
            this.isArtSelection = false;
            RefreshBarColor();
        };
        GameDirector.OnArtClosed += () => {
            this.isArtSelection = true;
            RefreshBarColor();
        };

        AdAdapter.Instance.OnBannerVisible += OnBannerVisibilityChanged;
        AdAdapter.Instance.RequestBanner();
        AdAdapter.Instance.ShowBanner();
    }

    private void OnBannerVisibilityChanged(bool isVisible)
    {
        this.isBannerShow = isVisible;
        TryGetCameraWithTag(ref directorCamera, "DirectorCamera");
        if (isVisible) {
            if (!CommonMethods.Is2_1Ratio()) {
                scrollView.offsetMin = Vector2.up * 200;
            }
            // For a bottom banner, the viewport starts at 1 - 0.92 = 0.08 and is 0.92 high, which
            // frees the bottom strip. For a top banner it starts at 0, which frees the top strip.
            this.SetCameraRenderArea(ExpData.BottomBanner?(1f - BANNER_CAMERA_VIEWPORTH):0, BANNER_CAMERA_VIEWPORTH);

        }
        else 
        {
            if (!CommonMethods.Is2_1Ratio()) {
                scrollView.offsetMin = Vector2.up * 17;
            }
            this.SetCameraRenderArea(0, 1f);
        }
        RefreshBarColor();
    }

    private void RefreshBarColor() {
        this.TryGetCameraWithTag(ref this.directorCamera, "DirectorCamera");
        // The color is only changed while a banner is visible and the camera has been found.
        // Otherwise the method does nothing.
        if (directorCamera == null || !isBannerShow) {
            return;
        }
        if (isArtSelection) {
            if (ExpData.TopBanner) {
                directorCamera.backgroundColor = bgArtSelectionUp;
            }else if(ExpData.BottomBanner){
                directorCamera.backgroundColor = bgArtSelectionDown;
            }
        }else{
            if (ExpData.TopBanner) {
                directorCamera.backgroundColor = bgPictureColoringUp;
            }else if(ExpData.BottomBanner){
                directorCamera.backgroundColor = bgPictureColoringDown;
            }
        }
    }

    private void SetCameraRenderArea(float offset, float viewportH)
    {
        uiCamera.rect = new Rect(0, offset, 1f, viewportH);
        gameCamera.rect = new Rect(0, offset, 1f, viewportH);
    }

    /// <summary>
    /// The search runs only while the cached camera is null, so after the first success the lookup
    /// is skipped.
    /// </summary>
    private void TryGetCameraWithTag(ref Camera cam, string tag) {
        if (cam == null) {
            var texturesCameraGo = GameObject.FindWithTag(tag);
            if (texturesCameraGo != null) {
                cam = texturesCameraGo.GetComponent<Camera>();
            }
        }
    }
}
