using System.Collections.Generic;
using FenleZa;
using JalvoVio;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;

public static partial class Scene
{
    private sealed class Managers
    {
        public GTMLoaderJSON GtmLoader;
        public LeanCameraZoomSmoothExtended Zoom;
        public GameDirector Director;
        public MiniSessionReporter MiniSession;
        public BannerController Banner;
        public ExperimentRage ExperimentRage;
        public ArtsInfoProvider ArtsInfo;
        public LocalArtsProgressAccess Progress;
        public InAppManagerUI InAppUI;
    }

    private static Managers BuildCamerasAndManagers(BuiltScene s, Transform root, Prefabs p, HostOptions options)
    {
        Managers m = new Managers();

        s.GameCamera = Add<Camera>("Main Camera", root);
        s.GameCamera.tag = "MainCamera";
        s.GameCamera.orthographic = true;
        s.GameCamera.orthographicSize = 10f;
        s.GameCamera.backgroundColor = new Color(0.93f, 0.93f, 0.93f);
        s.GameCamera.transform.position = new Vector3(0f, 0f, -10f);
        m.Zoom = s.GameCamera.gameObject.AddComponent<LeanCameraZoomSmoothExtended>();
        m.Zoom.Camera = s.GameCamera;
        m.Zoom.Zoom = 10f;
        m.Zoom.ZoomMin = 3f;
        m.Zoom.ZoomMax = 100f;
        Set(m.Zoom, "Dampening", 10f);
        LeanCameraMoveSmoothExtended move = s.GameCamera.gameObject.AddComponent<LeanCameraMoveSmoothExtended>();
        move.Camera = s.GameCamera;
        move.Sensitivity = 1f;

        s.UICamera = Add<Camera>("UI Camera", root);
        s.UICamera.orthographicSize = Screen.height / 2f;
        s.UICamera.backgroundColor = Color.clear;
        s.DirectorCamera = Add<Camera>("Director Camera", root);
        s.DirectorCamera.tag = "DirectorCamera";
        s.DirectorCamera.backgroundColor = Color.white;
        Add<EventSystem>("EventSystem", root).pixelDragThreshold = 10;

        Transform mt = Node("Managers", root).transform;
        GameObject gtm = Node("GoogleTagManager", mt);
        GoogleTagEditorMode editor = gtm.AddComponent<GoogleTagEditorMode>();
        editor.jsonFile = Resources.Load<TextAsset>("GTM/container");
        editor.editorValues = new List<GoogleTagEditorMode.Value>();
        m.GtmLoader = gtm.AddComponent<GTMLoaderJSON>();
        GoogleTagManagerPlugin plugin = gtm.AddComponent<GoogleTagManagerPlugin>();
        plugin.containerID = "GTM-PIXELS-ANDROID";
        plugin.IOSContainerID = "GTM-PIXELS-IOS";
        plugin.binaryContainerName = "gtm_container";

        Set(Add<ExperimentManager>("ExperimentManager", mt), "configDB", Resources.Load<ExperimentConfigDB>("DBs/ExperimentConfigDB"));
        Add<NetworkChecker>("NetworkChecker", mt);
        Set(Add<AESKeyProvider>("AESKeyProvider", mt), "AESKey", AESKey);
        m.Director = Add<GameDirector>("GameDirector", mt);
        s.Director = m.Director;
        MaterialsFactory materials = Add<MaterialsFactory>("MaterialsFactory", mt);
        Set(materials, "materials", new List<MaterialsFactory.MaterialRecord>
        {
            new MaterialsFactory.MaterialRecord { type = MaterialsFactory.MaterialCopyType.UIGrayscale1, original = p.UIGrayscale1 },
            new MaterialsFactory.MaterialRecord { type = MaterialsFactory.MaterialCopyType.UIGrayscale2, original = p.UIGrayscale2 },
        });

        AdAdapter ads = Add<AdAdapter>("AdAdapter", mt);
        Set(ads, "ironSource_Android", "pixels-android-app-key");
        Set(ads, "ironSource_Ios", "pixels-ios-app-key");
        Set(ads, "inputBlockerPrefab", p.AdInputBlocker);

        UnityPurchasing.Prices.Clear();
        foreach (InAppInfo info in DBs.InAppDB.InAppInfos)
        {
            UnityPurchasing.Prices.TryAdd(info.ProductID, info.Price);
        }

        GameObject iap = Node("InAppManager", mt);
        m.InAppUI = iap.AddComponent<InAppManagerUI>();
        Set(m.InAppUI, "loadingPrefab", p.PurchaseLoading);
        Set(m.InAppUI, "resultPopupPrefab", p.PurchaseResult);
        InAppManager manager = iap.AddComponent<InAppManager>();
        manager.ui = m.InAppUI;
        manager.unityIAP = p.UnityIAP;
        manager.dummy = p.DummyIAP;

        GameObject premium = Node("PremiumController", mt);
        PremiumForVideoController forVideo = premium.AddComponent<PremiumForVideoController>();
        Set(premium.AddComponent<PremiumController>(), "premiumForVideoController", forVideo);

        m.Progress = Add<LocalArtsProgressAccess>("LocalArtsProgressAccess", mt);
        s.Progress = m.Progress;
        GameObject remote = Node("RemoteContent", mt);
        RemoteContentDownloader downloader = remote.AddComponent<RemoteContentDownloader>();
        Set(downloader, "workersCount", 4);
        s.RemoteContent = remote.AddComponent<RemoteContentController>();
        Set(s.RemoteContent, "contentURL", options.ContentUrl ?? string.Empty);
        Set(s.RemoteContent, "downloader", downloader);
        m.ArtsInfo = Add<ArtsInfoProvider>("ArtsInfoProvider", mt);
        Set(m.ArtsInfo, "remoteContentController", s.RemoteContent);
        Set(m.ArtsInfo, "contentFileRefreshTime", 1f);

        m.MiniSession = Add<MiniSessionReporter>("MiniSessionReporter", mt);
        Add<RateMeController>("RateMeController", mt);
        m.Banner = Add<BannerController>("BannerController", mt);
        Set(m.Banner, "uiCamera", s.UICamera);
        Set(m.Banner, "gameCamera", s.GameCamera);
        Set(m.Banner, "bgArtSelectionUp", new Color(0.98f, 0.98f, 0.98f));
        Set(m.Banner, "bgArtSelectionDown", new Color(0.95f, 0.95f, 0.95f));
        Set(m.Banner, "bgPictureColoringUp", new Color(0.93f, 0.93f, 0.93f));
        Set(m.Banner, "bgPictureColoringDown", new Color(0.9f, 0.9f, 0.9f));
        m.ExperimentRage = Add<ExperimentRage>("ExperimentRage", mt);
        Set(Add<SwipeHandler>("SwipeHandler", mt), "minScreenWidthPart", 0.2f);
        return m;
    }
}
