using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scene
{
    private static void BuildUI(BuiltScene s, Transform root, Managers m, World w, Prefabs p)
    {
        s.UI = Panel("UI", root).gameObject;
        Transform ui = s.UI.transform;
        s.UIController = s.UI.AddComponent<UIController>();

        s.InputBlocker = Add<GameplayInputBlocker>("GameplayInputBlocker", ui);
        Image blocker = Blocker("Blocker", s.InputBlocker.transform, true);
        Set(s.InputBlocker, "blocker", blocker.gameObject);

        s.UIMain = Add<UIMain>("UIMain", ui);
        s.GuiAreas.Add((s.UIMain.gameObject, FullScreen));
        Transform main = s.UIMain.transform;
        UICategories categories = Add<UICategories>("Categories", main);
        Set(categories, "categoryItemPrefab", p.CategoryItem);
        Set(categories, "container", Panel("CategoryList", categories.transform));
        Set(categories, "selectionOutline", Panel("SelectionOutline", categories.transform).gameObject);

        s.ArtSelection = Add<UIArtSelection>("ArtSelection", main);
        Transform selection = s.ArtSelection.transform;
        s.ArtScroll = Add<ScrollRect>("ScrollView", selection);
        RectTransform content = Panel("Content", s.ArtScroll.transform);
        s.ArtScroll.content = content;
        s.ArtScroll.onValueChanged.AddListener(s.ArtSelection.OnScrollPhaseChanged);
        UIArtItemsPool pool = Add<UIArtItemsPool>("ArtItemsPool", selection);
        Set(pool, "prefab", p.ArtItem);
        Button addSandbox = Btn("AddSandboxArt", selection, s.ArtSelection, "OnButtonAddSandboxArt", "+ New drawing");
        addSandbox.gameObject.SetActive(false);
        Component menuPopup = BuildPremiumPopup(typeof(PremiumMenuPopup), "PremiumMenuPopup", main, s);
        Set(s.ArtSelection, "uiArtItemsPool", pool);
        Set(s.ArtSelection, "container", content);
        Set(s.ArtSelection, "localArtsProgressAccess", m.Progress);
        Set(s.ArtSelection, "artsInfoProvider", m.ArtsInfo);
        Set(s.ArtSelection, "UIArtMaterial", p.UIArt);
        Set(s.ArtSelection, "sandboxAdder", addSandbox.gameObject);
        Set(s.ArtSelection, "scroll", s.ArtScroll);
        Set(s.ArtSelection, "premiumPopup", menuPopup);
        Set(s.UIMain, "artSelection", s.ArtSelection);
        Set(s.UIMain, "categories", categories);
        Set(m.Banner, "scrollView", (RectTransform)s.ArtScroll.transform);

        GameObject offers = Panel("OffersPanel", main).gameObject;
        OffersPanelUI offersPanel = offers.AddComponent<OffersPanelUI>();
        offers.AddComponent<OffersManager>();
        RectTransform holder = Panel("OfferHolder", offers.transform, false);
        Set(offersPanel, "holder", holder.gameObject);
        Set(offersPanel, "spawnParent", Panel("OfferSpawn", holder));
        Btn("OfferClose", holder, offersPanel, "OnCloseOfferButtonClicked", "X");

        s.UIGameplay = Add<UIGameplay>("UIGameplay", ui, false);
        Transform gameplay = s.UIGameplay.transform;
        UIGameplayHUD hud = Add<UIGameplayHUD>("HUD", gameplay);
        s.GuiAreas.Add((hud.gameObject, new Rect(0f, 0.9f, 1f, 0.1f)));
        Btn("Back", hud.transform, hud, "OnButtonBack", "<");
        Btn("Undo", hud.transform, w.Undo, "OnUndoClick", "Undo");
        Transform share = Panel("ShareButtons", hud.transform);
        Rect shareArea = new Rect(0.5f, 0.9f, 0.5f, 0.1f);
        s.GuiAreas.Add((share.gameObject, shareArea));
        Btn("ShareNative", share, m.Director, "ShareNative", "Share");
        Btn("ShareFacebook", share, m.Director, "ShareToFacebook", "Facebook");
        Btn("ShareInstagram", share, m.Director, "ShareToInstagram", "Instagram");
        GameObject shareBlocker = Blocker("ShareInputBlocker", share, false).gameObject;
        s.GuiAreas.Add((shareBlocker, shareArea));

        UIPalette palette = Add<UIPalette>("Palette", gameplay);
        Rect paletteArea = new Rect(0f, 0f, 1f, 0.15f);
        s.GuiAreas.Add((palette.gameObject, paletteArea));
        Set(palette, "colorButtonPrefab", p.ColorButton);
        Set(palette, "container", Panel("Colors", palette.transform));
        Set(palette, "selectionMarker", Panel("SelectionMarker", palette.transform));
        Set(palette, "artPreviewTransitionController", w.Transition);
        GameObject paletteBlocker = Blocker("PaletteInputBlocker", palette.transform, false).gameObject;
        s.GuiAreas.Add((paletteBlocker, paletteArea));

        UIGameplayPremiumInfo info = Add<UIGameplayPremiumInfo>("PremiumInfo", gameplay);
        Set(s.UIGameplay, "premiumInfo", info);
        Set(w.PopupActivator, "premiumInfo", info);
        GameObject nonPremium = Panel("NonPremiumHolder", info.transform, false).gameObject;
        Btn("GetPremium", nonPremium.transform, info, "OnSubscribeButtonClick", "Get Premium");
        GameObject premium = Panel("PremiumHolder", info.transform, false).gameObject;
        Tmp("Badge", premium.transform, "PREMIUM");
        Set(info, "nonPremiumHolder", nonPremium);
        Set(info, "premiumHolder", premium);

        UIGameplayPremiumForVideoInfo forVideo = Add<UIGameplayPremiumForVideoInfo>("PremiumForVideoInfo", info.transform, false);
        Set(forVideo, "timerText", Tmp("Timer", forVideo.transform, "00:00"));
        Set(forVideo, "timerIcon", Img("TimerIcon", forVideo.transform));
        Button extend = Btn("ExtendPremium", forVideo.transform, info, "OnExtendForXminClicked", "+ min");
        extend.gameObject.SetActive(false);
        Set(forVideo, "extendPremiumTimeForVideo", StateController(extend));
        Set(forVideo, "extendPremiumButtonText", extend.GetComponentsInChildren<TextMeshProUGUI>(true)[0]);
        Set(forVideo, "blinkFrequency", 1f);
        Set(forVideo, "blinkWhenTimeToEndLowerThan", 60f);
        Set(forVideo, "timerIconNormalColor", Color.white);
        Set(forVideo, "timerNormalColor", Color.white);
        Set(forVideo, "originalColor", Color.white);
        Set(forVideo, "blinkColor", new Color(1f, 0.3f, 0.3f));
        Set(info, "premiumForVideoInfo", forVideo);

        ScreenBlockerAfterUsedPremiumForVideo screenBlocker = Blocker("ScreenBlocker", gameplay, false).gameObject.AddComponent<ScreenBlockerAfterUsedPremiumForVideo>();
        Set(screenBlocker, "inputBlocker", s.InputBlocker);
        Set(screenBlocker, "fadeImage", screenBlocker.GetComponent<Image>());
        Set(screenBlocker, "artTextureVisualizer", w.Visualizer);
        Set(screenBlocker, "palleteInputBlocker", paletteBlocker);
        Set(screenBlocker, "shareInputBlocker", shareBlocker);
        Set(screenBlocker, "popupActivator", w.PopupActivator);
        Set(screenBlocker, "fadeDuration", 3f);
        Set(screenBlocker, "blinkFrequency", 1f);
        Set(info, "screenBlockerAfterUsedPremiumForVideo", screenBlocker);
        Set(info, "premiumPopup", BuildPremiumPopup(typeof(UIGameplayPremiumPopup), "GameplayPremiumPopup", gameplay, s));

        DebugCompletedPixels debugPixels = Add<DebugCompletedPixels>("DebugCompletedPixels", gameplay);
        debugPixels.txt = Tmp("CompletedPixels", debugPixels.transform, string.Empty);
        debugPixels.art = s.ArtTexture;

        Set(m.ExperimentRage, "premiumPopup", BuildPremiumPopup(typeof(PremiumExperimentPopup), "PremiumExperimentPopup", ui, s));
        GTMTest gtmTest = Add<GTMTest>("GTMTest", ui);
        gtmTest.text = Add<Text>("RemoteConfigValues", gtmTest.transform);

        Set(s.UIController, "uiMain", s.UIMain);
        Set(s.UIController, "uiGameplay", s.UIGameplay);
        Set(s.UIController, "inputBlocker", s.InputBlocker);
        Set(m.Director, "uiController", s.UIController);
    }

    private static ButtonStateController StateController(Button button)
    {
        ButtonStateController state = button.gameObject.AddComponent<ButtonStateController>();
        Set(state, "button", button);
        return state;
    }

    /// <summary>The premium popup (PremiumMenuPopup and the two that share its fields), hidden until displayed.</summary>
    private static Component BuildPremiumPopup(System.Type type, string name, Transform parent, BuiltScene s)
    {
        Image back = Img(name, parent, null, false);
        back.color = new Color(0f, 0f, 0f, 0.6f);
        s.GuiAreas.Add((back.gameObject, FullScreen));
        Component popup = back.gameObject.AddComponent(type);
        RectTransform window = Panel("Window", popup.transform);
        window.sizeDelta = new Vector2(900f, 1400f);
        Tmp("Title", window, "Unlock ALL pictures");
        Btn("Close", window, popup, "OnButtonClose", "X");

        RectTransform videoPanel = Panel("VideoPanel", window);
        Button video = Btn("WatchVideo", videoPanel, popup, "OnWatchVideoForPremiumClicked", string.Empty);
        RectTransform subscribePanel = Panel("SubscribePanel", window);
        Button subscribe = Btn("Subscribe", subscribePanel, popup, "OnBuySubscriptionClicked", "Start free trial");
        PriceTag(subscribe, InAppProduct.SubscriptionWeekly);
        Button vip = Btn("BuyVip", subscribePanel, popup, "OnBuyVipClicked", "Get VIP");
        PriceTag(vip, InAppProduct.VipAccess);
        Set(popup, "videoButton", StateController(video));
        Set(popup, "videoButtonText", video.GetComponentsInChildren<TextMeshProUGUI>(true)[0]);
        Set(popup, "videoPanel", videoPanel.gameObject);
        Set(popup, "subscribePanel", subscribePanel.gameObject);
        Set(popup, "subscriptionAssets", new List<GameObject> { subscribe.gameObject });
        Set(popup, "buyVipAssets", new List<GameObject> { vip.gameObject });
        Set(popup, "finePrint", Tmp("FinePrint", window, string.Empty));
        Set(popup, "restore", Btn("Restore", window, popup, "OnButtonRestore", "Restore purchases").gameObject);
        Set(popup, "details", Btn("Details", window, popup, "OnButtonDetails", "Details").gameObject);
        Btn("Terms", window, popup, "OnButtonTermsOfService", "Terms of use");
        Set(popup, "popup", window);

        Image details = Img("DetailsPopup", popup.transform, null, false);
        Set(popup, "detailsAndroidOnly", new List<GameObject> { Tmp("DetailsAndroid", details.transform, "Cancel any time in Google Play > Subscriptions.").gameObject });
        Set(popup, "detailsIosOnly", new List<GameObject> { Tmp("DetailsIos", details.transform, "Payment is charged to your iTunes account; cancel any time in Settings.").gameObject });
        Btn("HideDetails", details.transform, popup, "OnButtonHideDetails", "OK");
        Set(popup, "detailsPopUp", details.gameObject);
        return popup;
    }

    /// <summary>An InAppItemUI on a buy button: it shows the product's localized price, or that it is unavailable.</summary>
    private static void PriceTag(Button button, InAppProduct product)
    {
        InAppItemUI item = button.gameObject.AddComponent<InAppItemUI>();
        TextMeshProUGUI price = Tmp("Price", button.transform, string.Empty);
        Set(item, "product", product);
        Set(item, "priceText", price);
        Set(item, "coinsAmountText", Tmp("Amount", button.transform, string.Empty, false));
        Set(item, "objectsToEnableWhenAvailable", new List<GameObject> { price.gameObject });
        Set(item, "objectsToEnableWhenUnavailable", new List<GameObject> { Tmp("Unavailable", button.transform, "Unavailable", false).gameObject });
    }
}
