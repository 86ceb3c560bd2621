/*
 * Drives one pooled tile in the art list. UIArtSelection.SetupItem calls the four-argument Setup
 * when the art's sprite is available locally: that overload shows the sprite with a material
 * chosen for sandbox art, started art or untouched art. Otherwise SetupItem calls the two-argument
 * Setup, which subscribes to RemoteContentController's download event and waits. A successful
 * download goes back through SetupItem, which then reaches the four-argument overload. Restart
 * runs before the tile returns to the pool: it frees the owned material, resets the indicators and
 * unsubscribes if a download is still pending. The two status flags decide what a tap does.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIArtItem : PoolingObject<UIArtItem>
{
    [SerializeField] private GameObject completedIndicator;
    [SerializeField] private Image artGrayscale;
    [SerializeField] private GameObject loadingIndicator;
    [SerializeField] private GameObject connectionFailed;
    [SerializeField] private Image frameImage;
    [SerializeField] private Sprite freeFrameSprite;
    [SerializeField] private Sprite premiumFrameSprite;
    [SerializeField] private Material grayscaleMaterial;

    private UIArtSelection uiArtSelection;
    private IArtInfo artInfo;
    /// <summary>
    /// Material instance this tile owns. Setup and Restart destroy the previous one before
    /// replacing or clearing it, because SetupItem creates a new Material on every call.
    /// </summary>
    private Material artMaterial;
    /// <summary>
    /// Null when coloring was never started; WasColoringStarted relies on exactly that.
    /// </summary>
    private LocalArtProgess localArtProgress;

    /// <summary>
    /// True from subscribing in TryDownloadArt until this art's result arrives. While it is set,
    /// taps are ignored, and Restart uses it to decide whether to unsubscribe.
    /// </summary>
    private bool waitingForRemoteArt = false;
    /// <summary>
    /// Set after a failed download. A tap then asks UIArtSelection to retry every failed tile
    /// instead of opening the art.
    /// </summary>
    private bool connectionFailedStatusActive = false;

    public void Setup(UIArtSelection uiArtSelection, IArtInfo artInfo, Material artMaterial, LocalArtProgess localArtProgress)
    {
        this.uiArtSelection = uiArtSelection;
		this.artInfo = artInfo;
        // Frees the material from the previous setup, so repeated Refresh calls, each bringing a
        // new Material, don't pile up instances.
        Destroy(this.artMaterial);
        this.artMaterial = artMaterial;
        this.localArtProgress = localArtProgress;

        connectionFailed.SetActive(false);

        // Both indicators read artInfo and localArtProgress, so they must come after the
        // assignments above.
        SetCompletedIndicator();
        SetPremiumIndicator();

        gameObject.SetActive(true);
        loadingIndicator.SetActive(false);
        LoadArtFromLocalStorage();
    }

    public void Setup(UIArtSelection uiArtSelection, IArtInfo artInfo)
    {
        this.uiArtSelection = uiArtSelection;
        this.artInfo = artInfo;

        // The art stays hidden until the download finishes; the loading indicator is turned on by
        // TryDownloadArt.
        artGrayscale.gameObject.SetActive(false);
        gameObject.SetActive(true);

        connectionFailed.SetActive(false);
        connectionFailedStatusActive = false;

        TryDownloadArt();
    }

    public void Refresh()
    {
        // Goes back through UIArtSelection so it picks the Setup overload again and takes a fresh
        // progress snapshot, for example after saved progress changes.
        uiArtSelection.SetupItem(this, artInfo);
    }

    public void Restart()
    {
        uiArtSelection = null;
        artInfo = null;
        Destroy(artMaterial);
        artMaterial = null;
        localArtProgress = null;

        // Restores the default UI material so a reused tile doesn't keep the previous art's
        // palette material.
        artGrayscale.material = artGrayscale.defaultMaterial;

        completedIndicator.SetActive(false);
        loadingIndicator.transform.rotation = Quaternion.identity;
        loadingIndicator.SetActive(true);
        connectionFailed.SetActive(false);
        connectionFailedStatusActive = false;

        // Unsubscribes only while a result is still pending. OnRemoteArtDownloaded has already
        // removed the handler once this art's result arrived.
        if(waitingForRemoteArt)
        {
            RemoteContentController.OnRemoteArtDownloaded -= OnRemoteArtDownloaded;
        }
		waitingForRemoteArt = false;
    }

    private void TryDownloadArt()
    {
        // Subscribes before starting the download, so a result raised inside DownloadRemoteArt
        // still reaches this tile. The cast throws if artInfo is not a RemoteArtInfo.
        waitingForRemoteArt = true;
        loadingIndicator.SetActive(true);

        RemoteContentController.OnRemoteArtDownloaded += OnRemoteArtDownloaded;
        RemoteContentController.DownloadRemoteArt((RemoteArtInfo)artInfo);
    }

    private void OnRemoteArtDownloaded(string id, bool success)
    {
        // Every waiting tile shares this event, so each handler compares the ID and ignores
        // results for other arts.
        if(id == artInfo.ID)
        {
            RemoteContentController.OnRemoteArtDownloaded -= OnRemoteArtDownloaded;

            waitingForRemoteArt = false;

            if(success)
            {
                // On success SetupItem now finds the sprite and calls the four-argument Setup,
                // which hides the loading indicator.
                uiArtSelection.SetupItem(this, artInfo);
            }
            else
            {
                connectionFailedStatusActive = true;
                connectionFailed.SetActive(true);
                loadingIndicator.SetActive(false);
            }
        }
    }

    private void SetCompletedIndicator()
    {
        // Ends up true only when progress exists and IsCompleted is set. Sandbox art never shows
        // the mark.
        bool wasColoringStarted = false;
        if (WasColoringStarted())
        {
            wasColoringStarted = localArtProgress.IsCompleted;
        }

        completedIndicator.SetActive(wasColoringStarted && !artInfo.IsSandbox);
    }

    private void SetPremiumIndicator()
    {
        // With HasIntersistial on and HasOfferPopup off, every tile gets the free frame;
        // SelectArtItem then opens premium art without the premium popup. In all other cases the
        // frame follows IsPremium.
        if(ExpData.HasIntersistial && !ExpData.HasOfferPopup)
        {
            frameImage.sprite = freeFrameSprite;
        }
        else if(artInfo.IsPremium)
        {
            frameImage.sprite = premiumFrameSprite;
        }
        else
        {
            frameImage.sprite = freeFrameSprite;
        }
    }

    private void LoadArtFromLocalStorage()
    {
        artGrayscale.sprite = artInfo.Sprite;
        SetImageSize();

        // Sandbox art gets a null material, which falls back to the default UI material. Started
        // art gets this tile's own material, fed with its palette and progress textures. Untouched
        // art shares grayscaleMaterial.
        if (artInfo.IsSandbox)
        {
            artGrayscale.material = null;
        }
        else if (WasColoringStarted())
        {
            var colorsPalette = localArtProgress.ColorsPaletteTexture;
            artMaterial.SetTexture("_ColorsPalette", colorsPalette);
            // The palette texture's width is passed as the palette size.
            artMaterial.SetInt("_ColorsPaletteSize", colorsPalette.width);
            artMaterial.SetTexture("_ProgressMap", localArtProgress.ArtProgress);

            artGrayscale.material = artMaterial;
        }
        else
        {
            artGrayscale.material = grayscaleMaterial;
        }

        artGrayscale.gameObject.SetActive(true);
    }

    /// <summary>
    /// When the four corner samples all have non-zero alpha, the art gets a tight inset: 6 on the
    /// left, right and top and 18 at the bottom. Otherwise it gets a wider inset: 36 on three sides
    /// and 48 at the bottom.
    /// </summary>
    private void SetImageSize()
    {
        Texture2D texture = artGrayscale.sprite.texture;
        if(texture.GetPixel(0,0).a != 0)
        {
            if(texture.GetPixel(0, texture.height).a != 0)
            {
                if(texture.GetPixel(texture.width, 0).a != 0)
                {
                    if(texture.GetPixel(texture.width, texture.height).a != 0)
                    {
                        artGrayscale.rectTransform.offsetMin = new Vector2(6, 18);
                        artGrayscale.rectTransform.offsetMax = new Vector2(-6, -6);

                        return;
                    }
                }
            }
        }

        artGrayscale.rectTransform.offsetMin = new Vector2(36, 48);
        artGrayscale.rectTransform.offsetMax = new Vector2(-36, -36);
    }

    private bool WasColoringStarted()
    {
        return localArtProgress != null;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public string GetArtID()
    {
        return artInfo.ID;
    }

    public void RetryDownloadIfNeeded()
    {
        if(connectionFailedStatusActive)
        {
            connectionFailedStatusActive = false;
            connectionFailed.SetActive(false);

            TryDownloadArt();
        }
    }

    public void OnButtonSelect()
    {
        // Taps during a download do nothing. After a failure, a tap retries all failed tiles.
        // Otherwise the art opens in Sandbox or Normal mode, depending on IsSandbox.
        if(!waitingForRemoteArt)
        {
            if(connectionFailedStatusActive)
            {
                uiArtSelection.RetryDownloadArt();
            }
            else
            {
                uiArtSelection.SelectArtItem(artInfo, artInfo.IsSandbox ? GameMode.Sandbox : GameMode.Normal);
            }
        }
    }

    protected override void BeforeReturnToPool()
    {
        // Pool hook that clears all per-art state before the tile is reused.
        Restart();
    }
}
