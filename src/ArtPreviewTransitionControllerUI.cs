/*
 * Fades the art preview sprite, the grid sprite and the icon and highlight material values as the
 * camera zoom changes. Setup must run first: it scales the serialized thresholds by referenceSize
 * over the art width and stores them. OnZoomChanged reads those stored values on each
 * LeanCameraZoomSmoothExtended zoom event.
 */
using UnityEngine;

public class ArtPreviewTransitionControllerUI : MonoBehaviour
{
    [SerializeField]
    private SpriteRenderer artPreview;
    [SerializeField]
    private SpriteRenderer gridTexture;
    [SerializeField]
    private float zoomAlphaMaxGrid = 0.5f;
    [SerializeField]
    private float zoomAlphaMinGrid = 0.75f;
    [SerializeField]
    private float zoomAlphaMaxArtPreview = 1f;
    [SerializeField]
    private float zoomAlphaMinArtPreview = 0.65f;
    [SerializeField]
    private float zoomAlphaMaxIcons;
    [SerializeField]
    private float zoomAlphaMinIcons;
    [SerializeField]
    private float zoomAlphaMaxHighlight;
    [SerializeField]
    private float zoomAlphaMinHighlight;
    [SerializeField]
    private int referenceSize;

    /// <summary>
    /// Width-scaled thresholds written by Setup; they stay 0 until it runs.
    /// </summary>
    private float currentZoomAlphaMaxGrid;
    private float currentZoomAlphaMinGrid;

    private float currentZoomAlphaMaxArtPreview;
    private float currentZoomAlphaMinArtPreview;

    private float currentZoomAlphaMaxIcons;
    private float currentZoomAlphaMinIcons;

    private float currentZoomAlphaMaxHighlight;
    private float currentZoomAlphaMinHighlight;

    private Material[] artMaterials;
    private GameMode gameMode;

    /// <summary>
    /// Subscribes only while enabled, so a disabled component receives no zoom events.
    /// </summary>
    private void OnEnable() 
    {
        LeanCameraZoomSmoothExtended.OnZoomChanged += OnZoomChanged;
    }

    private void OnDisable() 
    {
        LeanCameraZoomSmoothExtended.OnZoomChanged -= OnZoomChanged;
    }

    /// <summary>
    /// Example with referenceSize 100, width 50 and the default values: grid min is 100*0.75/50 =
    /// 1.5 and grid max is 1.5*(0.5/0.75) = 1.0. Preview max is 100*1/50 = 2.0 and preview min is
    /// 2.0*0.65 = 1.3. Icons reuse the grid values, and wider art gives smaller thresholds.
    /// </summary>
    public void Setup(int width, Material[] artMaterials, GameMode gameMode)
    {
        this.gameMode = gameMode;
        this.artMaterials = artMaterials;

        // Guards the divisions below; a zero width is logged and treated as 1.
        if (width == 0)
        {
            Debug.LogError("width cannot be 0. Changing to 1.");
            width = 1;
        }

        float iconsMin = referenceSize * zoomAlphaMinGrid;
        currentZoomAlphaMinGrid = iconsMin / width;
        currentZoomAlphaMinIcons = currentZoomAlphaMinGrid;

        // Each max is the min times the serialized ratio, so the pair keeps its inspector
        // proportion at any width.
        float coef = zoomAlphaMaxGrid / zoomAlphaMinGrid;
        currentZoomAlphaMaxGrid = currentZoomAlphaMinGrid * coef;
        currentZoomAlphaMaxIcons = currentZoomAlphaMaxGrid;

        float artPreviewGridMax = referenceSize * zoomAlphaMaxArtPreview;
        currentZoomAlphaMaxArtPreview = artPreviewGridMax / width;

        float artPreviewCoef = zoomAlphaMinArtPreview / zoomAlphaMaxArtPreview;
        currentZoomAlphaMinArtPreview = currentZoomAlphaMaxArtPreview * artPreviewCoef;

        float highlightGridMin = referenceSize * zoomAlphaMinHighlight;
        currentZoomAlphaMinHighlight = highlightGridMin / width;

        float highlightCoef = zoomAlphaMaxHighlight / zoomAlphaMinHighlight;
        currentZoomAlphaMaxHighlight = currentZoomAlphaMinHighlight * highlightCoef;
    }

    /// <summary>
    /// The art preview pairs its min threshold with alpha 0 and its max with alpha 1; the grid
    /// passes max first, then min.
    /// </summary>
    private void OnZoomChanged(float ortographicSize, float percentSize)
    {
        Color artPreviewFadedColor = Helpers.GetFadedColor(artPreview.color, currentZoomAlphaMinArtPreview, 0f, currentZoomAlphaMaxArtPreview, 1f, percentSize);

        // Only in Normal mode is the preview object switched off once its faded alpha reaches 0.
        if (gameMode == GameMode.Normal)
        {
            artPreview.gameObject.SetActive(artPreviewFadedColor.a > 0f);
        }

        artPreview.color = artPreviewFadedColor;

        // Sandbox widens both grid thresholds by 1.5 and fades toward 0.1 instead of 1; this reads
        // the global mode, not the stored gameMode.
        if (GameDirector.CurrentGameMode == GameMode.Sandbox)
        {
            gridTexture.color = Helpers.GetFadedColor(gridTexture.color, currentZoomAlphaMaxGrid * 1.5f, 0.1f, currentZoomAlphaMinGrid * 1.5f, 0f, percentSize);
        }
        else
        {
            gridTexture.color = Helpers.GetFadedColor(gridTexture.color, currentZoomAlphaMaxGrid, 1f, currentZoomAlphaMinGrid, 0f, percentSize);
        }

        if (artMaterials != null)
        {
            foreach (Material material in artMaterials)
            {
                if (material != null)
                {
                    material.SetFloat("_Icons_Alpha", Helpers.GetFadeFactor(currentZoomAlphaMaxIcons, 1f, currentZoomAlphaMinIcons, 0f, percentSize));
                    material.SetFloat("_Highlight_Alpha", Helpers.GetFadeFactor(currentZoomAlphaMaxHighlight, 1f, currentZoomAlphaMinHighlight, 0f, percentSize));
                }
            }
        }
    }

    /// <summary>
    /// Writes the ratio to every non-null art material as _Screen_Bottom_Offset; before Setup it
    /// does nothing.
    /// </summary>
    public void OnPalleteSizeChanged(float screenRatio)
    {
        SetArtTextureHeightOffset(screenRatio);
    }

    private void SetArtTextureHeightOffset(float screenRatio)
    {
        if (artMaterials != null)
        {
            foreach (Material material in artMaterials)
            {
                if (material != null)
                {
                    material.SetFloat("_Screen_Bottom_Offset", screenRatio);
                }
            }
        }
    }
}
