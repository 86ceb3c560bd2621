/*
 * Fills a scrolling list of art tiles for the current category, taking tiles from a pool and
 * loading art info from ArtsInfoProvider in pages of eight. ShowCategory returns the old tiles and
 * requests the first page; scrolling near the bottom requests the next page, and the loading flag
 * keeps only one request pending. SetupItem chooses which UIArtItem.Setup to call. SelectArtItem
 * decides whether opening an art shows an interstitial or the premium popup, or goes straight to
 * UIMain.LoadArt. When saved progress changes, the matching tiles are refreshed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static SelbeDor.Offers;
using JalvoVio;
using UnityEngine;
using UnityEngine.UI;

public class UIArtSelection : MonoBehaviour
{
    [SerializeField] private UIArtItemsPool uiArtItemsPool;
    [SerializeField] private Transform container;
    [SerializeField] private LocalArtsProgressAccess localArtsProgressAccess;
    [SerializeField] private ArtsInfoProvider artsInfoProvider;
    [SerializeField] private Material UIArtMaterial;
    [SerializeField] private GameObject sandboxAdder;
    [SerializeField] private ScrollRect scroll;
    [SerializeField] private PremiumMenuPopup premiumPopup;

    /// <summary>
    /// Tiles shown now, in list order. The list is created in Setup, so Setup has to run before
    /// ShowCategory.
    /// </summary>
    private List<UIArtItem> currentItems;
    private UIMain uiMain;
    /// <summary>
    /// True while a page request is pending; it blocks scroll-triggered requests.
    /// </summary>
    private bool loading;
    private ArtCategory currentCategory;

    private void Awake()
    {
        ArtTexture.OnArtSaveProgressChanged += OnArtSaveProgressChanged;
    }

    private void OnDestroy()
    {
        ArtTexture.OnArtSaveProgressChanged -= OnArtSaveProgressChanged;
    }

    public void Setup(UIMain uiMain)
    {
        currentItems = new List<UIArtItem>();

        premiumPopup.Init(this);

        this.uiMain = uiMain;
    }

    public void ShowCategory(ArtCategory category)
    {
        // Sandbox reloads every time it is shown, even when it is already current; other
        // categories reload only when the category changes.
        if (category != currentCategory || IfNeedAlwaysRefresh())
        {
            currentCategory = category;

            // The provider's list is refreshed before paging starts, so the first page reads the
            // updated list.
            RefreshCategoryArtsListIfNeeded();

            // Value 1 is the top of the ScrollRect, so a new category starts scrolled to the top.
            scroll.verticalNormalizedPosition = 1f;

            ClearArtItems();

            LoadNextInfo();
        }

        // Outside the reload check, so the adder's visibility updates on every call.
        sandboxAdder.SetActive(currentCategory == ArtCategory.Sandbox);
    }

    private bool IfNeedAlwaysRefresh()
    {
        return currentCategory == ArtCategory.Sandbox;
    }

    private void RefreshCategoryArtsListIfNeeded()
    {
        if (currentCategory == ArtCategory.MyGallery)
        {
            artsInfoProvider.RefreshMyGalleryArtsList();
        }

        if (currentCategory == ArtCategory.Sandbox)
        {
            artsInfoProvider.RefreshSandboxArtsList();
        }
    }

    private void ClearArtItems()
    {
        foreach (var item in currentItems)
        {
            item.ReturnToPool();
        }

        currentItems.Clear();
    }

    private void LoadNextInfo()
    {
        loading = true;

        // The offset is the number of tiles already shown, so pages follow on: after two pages of
        // eight, the next request starts at 16.
        artsInfoProvider.GetArtsInfo(OnArtsLoaded, currentItems.Count, 8, currentCategory.ToString(), true);
    }

    public void OnScrollPhaseChanged(Vector2 phase)
    {
        const float borderHeight = 0.2f;

        // Requests the next page once phase.y drops below 0.2, but only if no request is pending.
        if(phase.y < borderHeight && loading == false)
        {
            loading = true;

            LoadNextInfo();
        }
    }

    private void OnArtsLoaded(List<IArtInfo> artsInfo)
    {
        // Cleared first, so paging still works after a dropped or empty response.
        loading = false;

        // Pages that arrive while the menu is inactive are discarded. A null list adds no tiles.
        if (gameObject.activeInHierarchy)
        {
            UIArtItem artItem = null;
            if(artsInfo != null)
            {
                for (int i = 0; i < artsInfo.Count; i++)
                {
                    artItem = uiArtItemsPool.GetObject();

                    currentItems.Add(artItem);

                    artItem.transform.SetParent(container);

                    SetupItem(artItem, artsInfo[i]);
                }
            }
        }
    }

    public void SetupItem(UIArtItem item, IArtInfo info)
    {
        // With no local sprite, the tile starts a download. With a sprite, saved progress is
        // fetched only if coloring was started, and the tile gets its own copy of UIArtMaterial,
        // which it later destroys.
        if(info.IsSpriteAvailable() == false)
        {
            item.Setup(this, info);
        }
        else
        {
            LocalArtProgess localArtProgress = null;

            bool isSandbox = info.IsSandbox;
            if (localArtsProgressAccess.WasArtColoringStarted(info.ID, isSandbox))
            {
                localArtProgress = localArtsProgressAccess.GetArt(info.ID, info.Sprite, isSandbox);
            }

            item.Setup(this, info, new Material(UIArtMaterial), localArtProgress);
        }
    }

    public void SelectArtItem(IArtInfo artInfo, GameMode gameMode)
    {
        // Premium art in Normal mode. If HasIntersistial is on and HasOfferPopup is off, the art
        // always opens, after an interstitial when one is ready and the player isn't premium.
        // Otherwise premium players open it directly and everyone else sees the premium popup.
        if (artInfo.IsPremium && GameMode.Normal == gameMode)
        {
            if (ExpData.HasIntersistial && !ExpData.HasOfferPopup)
            {
                if(AdAdapter.Instance.IsInterstitialReady() && !PremiumController.Instance.IsPremium)
                {
                    InterstitialWhenPictureOpened.Collected.LogEvent(GameDirector.CurrentGameMode);
                    // The art loads in the ad's callback, so it opens only after the interstitial.
                    AdAdapter.Instance.ShowInterstitial(()=> uiMain.LoadArt(artInfo, gameMode));
                }
                else
                {
                    uiMain.LoadArt(artInfo, gameMode);
                }
            }
            else if(PremiumController.Instance.IsPremium)
            {
                uiMain.LoadArt(artInfo, gameMode);
            }
            else
            {
                premiumPopup.Display(artInfo);
            }
        }
        else
        {
            // Free art, and any non-Normal mode: an interstitial comes first when the flag is on,
            // an ad is ready and the player isn't premium.
            if (ExpData.HasIntersistial && AdAdapter.Instance.IsInterstitialReady() && !PremiumController.Instance.IsPremium)
            {
                InterstitialWhenPictureOpened.Collected.LogEvent(GameDirector.CurrentGameMode);
                AdAdapter.Instance.ShowInterstitial(()=> uiMain.LoadArt(artInfo, gameMode));
            }
            else
            {
                uiMain.LoadArt(artInfo, gameMode);
            }
        }
    }

    public void OnButtonAddSandboxArt()
    {
        // A new sandbox art goes through the same path in Sandbox mode, which skips the premium
        // gate.
        SelectArtItem(ArtDBHelper.GetNewSandboxArt(), GameMode.Sandbox);

        SelbeDor.Onboarding.Milestones.SandboxCreateArtClicked.LogEvent();
    }

    public void RetryDownloadArt()
    {
        // Each tile retries only if its own download failed.
        foreach(var item in currentItems)
        {
            item.RetryDownloadIfNeeded();
        }
    }

    private void OnArtSaveProgressChanged(string artID)
    {
        foreach(var item in currentItems)
        {
            // Every tile whose ID matches is refreshed, including duplicates.
            if(item.GetArtID() == artID)
            {
                item.Refresh();
            }
        }
    }
}
