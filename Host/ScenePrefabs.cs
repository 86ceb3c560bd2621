using System.Collections.Generic;
using StandIn;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scene
{
    private sealed class Prefabs
    {
        public UIArtItem ArtItem;
        public UICategoryItem CategoryItem;
        public UIColorButton ColorButton;
        public GameObject PurchaseLoading;
        public GameObject PurchaseResult;
        public GameObject AdInputBlocker;
        public InAppManager_UnityIAP UnityIAP;
        public InAppManager_Dummy DummyIAP;
        public Material UIGrayscale1;
        public Material UIGrayscale2;
        public Material UIArt;
    }

    private static Prefabs BuildPrefabs(Transform root)
    {
        Prefabs p = new Prefabs
        {
            UIGrayscale1 = Mat("UIGrayscale1"),
            UIGrayscale2 = Mat("UIGrayscale2"),
            UIArt = Mat("UIArt"),
        };

        UIArtItem art = Img("ArtItem", root, LoadSprite("Sprites/FrameFree")).gameObject.AddComponent<UIArtItem>();
        Transform a = art.transform;
        Set(art, "artGrayscale", Img("Art", a));
        Set(art, "completedIndicator", Tmp("Completed", a, "Completed", false).gameObject);
        Set(art, "loadingIndicator", Tmp("Loading", a, "Loading...").gameObject);
        Set(art, "connectionFailed", Tmp("ConnectionFailed", a, "No connection. Tap to retry", false).gameObject);
        Set(art, "frameImage", art.GetComponent<Image>());
        Set(art, "freeFrameSprite", LoadSprite("Sprites/FrameFree"));
        Set(art, "premiumFrameSprite", LoadSprite("Sprites/FramePremium"));
        Set(art, "grayscaleMaterial", p.UIGrayscale1);
        art.gameObject.AddComponent<Button>().onClick.AddListener(art.OnButtonSelect);
        p.ArtItem = art;

        UICategoryItem cat = Img("Category", root, LoadSprite("Sprites/CategoryNormal")).gameObject.AddComponent<UICategoryItem>();
        Set(cat, "background", cat.GetComponent<Image>());
        Set(cat, "icon", Img("Icon", cat.transform));
        Set(cat, "categoryName", Tmp("Name", cat.transform, string.Empty));
        cat.gameObject.AddComponent<Button>().onClick.AddListener(cat.OnButtonSelect);
        p.CategoryItem = cat;

        UIColorButton color = Img("Color", root).gameObject.AddComponent<UIColorButton>();
        Set(color, "img", color.GetComponent<Image>());
        Set(color, "text", Tmp("Mark", color.transform, string.Empty));
        color.gameObject.AddComponent<Button>().onClick.AddListener(color.OnButtonDown);
        p.ColorButton = color;

        p.PurchaseLoading = Img("PurchaseLoading", root).gameObject;
        p.PurchaseLoading.GetComponent<Image>().color = new Color(0f, 0f, 0f, 0.6f);
        Tmp("Text", p.PurchaseLoading.transform, "Processing purchase...");

        InAppResultPopupUI result = Img("PurchaseResult", root).gameObject.AddComponent<InAppResultPopupUI>();
        Set(result, "infoText", Tmp("Info", result.transform, string.Empty));
        Set(result, "successObjects", new List<GameObject> { Tmp("Success", result.transform, "Success").gameObject });
        Set(result, "failureObjects", new List<GameObject> { Tmp("Failure", result.transform, "Purchase failed").gameObject });
        Btn("ResultClose", result.transform, result, "OnCloseButtonClicked", "OK");
        p.PurchaseResult = result.gameObject;

        AdAdapterInputBlocker adBlocker = Blocker("AdInputBlocker", root, true).gameObject.AddComponent<AdAdapterInputBlocker>();
        Set(adBlocker, "loadingAdText", Tmp("LoadingAdText", adBlocker.transform, "Loading ad...").gameObject);
        p.AdInputBlocker = adBlocker.gameObject;

        FacebookLikeOfferManager facebook = Panel("FacebookLikeOffer", root).gameObject.AddComponent<FacebookLikeOfferManager>();
        Tmp("OfferText", facebook.transform, "Like us on Facebook!");
        Btn("OfferLike", facebook.transform, facebook, "OnLikeButtonClicked", "Like");
        Player.RegisterResource("Prefabs/FacebookLikeOffer", facebook.gameObject);

        InstagramFollowOfferManager instagram = Panel("InstagramFollowOffer", root).gameObject.AddComponent<InstagramFollowOfferManager>();
        Tmp("OfferText", instagram.transform, "Follow us on Instagram!");
        Btn("OfferFollow", instagram.transform, instagram, "OnFollowButtonClicked", "Follow");
        Player.RegisterResource("Prefabs/InstagramFollowOffer", instagram.gameObject);

        p.UnityIAP = Add<InAppManager_UnityIAP>("InAppManager_UnityIAP", root);
        p.DummyIAP = Add<InAppManager_Dummy>("InAppManager_Dummy", root);
        Set(p.DummyIAP, "loadingTime", 1f);
        Set(p.DummyIAP, "successProbability", 0.75f);
        return p;
    }
}
