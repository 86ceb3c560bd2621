using System;
using System.Collections.Generic;
using System.Threading;
using JalvoVio;
using StandIn;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>Remote content: pic3 and pic2 premium, pic1 free; and Resources copies with a fixed variation.</summary>
public sealed class PremiumContent : PictureServer
{
    public PremiumContent()
    {
        Index = Url + "arts\n3,pic3,1,1\n2,pic2,1,1\n1,pic1,1,0\n";
        for (int i = 1; i <= 3; i++)
        {
            Files["/arts/pic" + i + ".dat"] = Encrypt("Art0" + i + ".png", Scene.AESKey);
        }
    }

    /// <summary>The shipped Resources with every new install on variation `variation` and the video premium time in minutes.</summary>
    public static string Resources(int variation, string videoMinutes) =>
        HostProcess.CopyResources(".json", "0-50;1-25;2-25;", variation + "-100;", "\"videoPremiumTime\": 10,", "\"videoPremiumTime\": " + videoMinutes + ",");
}

public class PremiumHostTests : IClassFixture<PremiumContent>
{
    private readonly PremiumContent content;

    public PremiumHostTests(PremiumContent content) => this.content = content;

    private string[] Run(string commands, params string[] more)
    {
        List<string> options = new List<string> { "--content", content.Url + "index.txt", "--resources", PremiumContent.Resources(0, "0.05") };
        options.AddRange(more);
        return HostProcess.Run(HostProcess.NewDataDir(), "wait 2;" + commands, options.ToArray()).Split("\n> ");
    }

    [Fact]
    public void PremiumPictureAsksForPremiumAndAnUnpaidPurchaseLeavesItLocked()
    {
        string[] log = Run("click ArtItem#0;screen;click ArtItem#2;click Subscribe;screen;click ResultClose;click Close;click ArtItem#0;screen");
        Assert.Contains("PremiumMenuPopup", log[3]);
        Assert.Contains("\"5 USD\" (button)\n    FinePrint \"Free Trial offers 5 USD weekly", log[3]);
        Assert.Contains("World: no picture open", log[3]);
        Assert.Equal("click ArtItem#2\n[Host] error: button ArtItem#2 is covered by PremiumMenuPopup", log[4]);
        Assert.Contains("PurchaseFailureReason: PaymentDeclined", log[5]);
        Assert.Contains("Failure \"Purchase failed\"", log[6]);
        Assert.Contains("PremiumMenuPopup", log[10]);
        Assert.Contains("World: no picture open", log[10]);
    }

    [Fact]
    public void OnAndroidNoAdFillsAndNoVideoCanBeWatched()
    {
        string[] log = Run("click ArtItem#0;click WatchVideo;screen;click Close;click ArtItem#2;screen", "--platform", "Android");
        Assert.Contains("[Analytics] MediationTest_IronSource_Rewarded label=FetchFailed fetchFailedCount=1", log[0]);
        Assert.Contains("[Analytics] MediationTest_IronSource_Interstitial label=FetchFailed", log[0]);
        Assert.Contains("button WatchVideo is not interactable", log[3]);
        Assert.Contains("WatchVideo [image] \"UNLIMITED access / to ALL pictures / for 0.05 minutes!\" (button, not interactable)", log[4]);
        Assert.Contains("World: no picture open", log[4]);
        Assert.Contains("World: picture pic1 open", log[7]);
    }

    [Fact]
    public void OnAndroidAFailedBannerIsHeardAndRequestedAgainAfter70Seconds()
    {
        string resources = HostProcess.CopyResources("ExperimentConfigDB.json", "\"bottomBanner\": false", "\"bottomBanner\": true");
        string[] log = HostProcess.Run(HostProcess.NewDataDir(), "frames 2070;frames 60", "--platform", "Android", "--resources", resources).Split("\n> ");
        Assert.Contains("[Log] BANNER: BannerAdLoadFailedEvent No fill", log[0]);
        Assert.DoesNotContain("BANNER:", log[1]);
        Assert.Contains("[Log] BANNER: BannerAdLoadFailedEvent No fill", log[2]);
    }

    [Fact]
    public void VideoGrantsPremiumUntilItRunsOutThenTheBlockerLeadsToThePopup()
    {
        // The dummy video is watched to the end 3 times in 4 and may stay unready for a minute after: a run retries.
        string[] log = null;
        for (int run = 0; run < 4 && (log == null || !log[7].Contains("World: picture pic3 open")); run++)
        {
            log = Run("click ArtItem#0;click WatchVideo;click WatchVideo;click WatchVideo;click WatchVideo;screen;wait 4;screen;click Close;screen;click ShareNative;click Color1;tap 540 900;screen");
        }
        Assert.Matches("Timer \"00:0[23]\"", log[7]);
        Assert.Contains("[Analytics] Premium_InGameplay label=VideoExpired", log[8]);
        Assert.Contains("ScreenBlocker [image]", log[9]);
        Assert.Contains("GameplayPremiumPopup", log[9]);
        Assert.Contains("ScreenBlocker [image]", log[11]);
        Assert.DoesNotContain("GameplayPremiumPopup", log[11]);
        Assert.Contains("[Host] error: button ShareNative is covered by ShareInputBlocker", log[12]);
        Assert.Contains("[Host] error: button Color1 is covered by PaletteInputBlocker", log[13]);
        Assert.Contains("GameplayPremiumPopup", log[15]);
    }
}

public class PremiumRulesTests : EngineTest, IClassFixture<PremiumContent>
{
    private readonly PremiumContent content;

    public PremiumRulesTests(PremiumContent content) => this.content = content;

    private void Start(int variation, string videoMinutes, string url = "")
    {
        StartScene(url, PremiumContent.Resources(variation, videoMinutes));
    }

    [Fact]
    public void PaidVipOpensPremiumPicturesWithoutThePopupAfterARestartToo()
    {
        UnityPurchasing.TestPurchasesSucceed = true;
        try
        {
            Start(2, "10", content.Url + "index.txt");
            Program.Wait(2f);
            Program.Execute("click ArtItem#0");
            Program.Execute("click BuyVip");
            Assert.Contains("Success \"Success\"", Program.ScreenText());
            Assert.Contains("World: picture pic3 open", Program.ScreenText());
            UnityPurchasing.TestPurchasesSucceed = false;

            Start(2, "10", content.Url + "index.txt");
            Program.Wait(1f);
            Program.Execute("click ArtItem#1");
            Assert.Contains("World: picture pic2 open", Program.ScreenText());
            Assert.DoesNotContain("Popup", Program.ScreenText());
        }
        finally
        {
            UnityPurchasing.TestPurchasesSucceed = false;
        }
    }

    /// <summary>Watches a video until one is watched to the end, restarting when the dummy has none ready.</summary>
    private void WatchVideo()
    {
        bool granted = false;
        for (int i = 0; i < 20 && !granted; i++)
        {
            if (!AdAdapter.Instance.IsRewardedVideoReady())
            {
                Start(0, "1");
            }
            PremiumController.Instance.WatchVideo(ok => granted = ok);
        }
        Assert.True(granted);
    }

    [Fact]
    public void VideoPremiumTimeAddsUpAndSurvivesPauseAndRestart()
    {
        Start(0, "1");
        WatchVideo();
        Assert.InRange(PremiumController.Instance.TimeToEndPremiumForVideo, 58f, 60f);
        WatchVideo();
        Assert.InRange(PremiumController.Instance.TimeToEndPremiumForVideo, 117f, 120f);

        Program.Wait(1.5f);
        Program.Execute("click ArtItem#0");
        Assert.Contains("World: picture Art01 open", Program.ScreenText());
        Thread.Sleep(1000);
        float left = PremiumController.Instance.TimeToEndPremiumForVideo;
        Player.Pause(true);
        Thread.Sleep(2000);
        Player.Pause(false);
        Assert.InRange(PremiumController.Instance.TimeToEndPremiumForVideo, left - 0.5f, left);
        Program.Execute("click Back");
        left = PremiumController.Instance.TimeToEndPremiumForVideo;
        Thread.Sleep(2000);

        Start(0, "1");
        Assert.True(PremiumController.Instance.IsPremiumForVideo);
        Assert.InRange(PremiumController.Instance.TimeToEndPremiumForVideo, left - 0.5f, left + 0.5f);
    }

    private sealed class Store : IInAppManager
    {
        public bool Subscribed;
        public void BuyProduct(InAppProduct product) { }
        public bool IsSubscriptionActive(InAppProduct product) => Subscribed && product == InAppProduct.SubscriptionWeekly;
        public bool RestorePurchases() => false;
        public string GetLocalizedPrice(InAppProduct product) => null;
        public void RegisterToOnProductBought(Action<InAppProduct, bool> action) { }
        public void UnregisterFromOnProductBought(Action<InAppProduct, bool> action) { }
    }

    [Fact]
    public void RestoreRecordsAProductOnceAndVipOrSubscriptionRemovesAds()
    {
        Store store = new Store();
        InAppManager.Instance = store;
        try
        {
            InAppGranter.GrantInApp(InAppProduct.SubscriptionWeekly, false);
            Assert.Empty(DeviceData.InAppsBought);
            Assert.False(StoredDataHelper.HasNoAds());
            store.Subscribed = true;
            Assert.True(StoredDataHelper.HasNoAds());
            store.Subscribed = false;

            InAppGranter.GrantInApp(InAppProduct.VipAccess, true);
            InAppGranter.GrantInApp(InAppProduct.VipAccess, true);
            Assert.Equal(new[] { InAppProduct.VipAccess }, DeviceData.InAppsBought);
            Assert.True(StoredDataHelper.HasNoAds());
            InAppGranter.GrantInApp(InAppProduct.VipAccess, false);
            Assert.Equal(2, DeviceData.InAppsBought.Count);
        }
        finally
        {
            InAppManager.Instance = null;
        }
    }

    private sealed class Listener : IStoreListener
    {
        public IStoreController Controller;
        public void OnInitialized(IStoreController controller, IExtensionProvider extensions) => Controller = controller;
        public void OnInitializeFailed(InitializationFailureReason error) { }
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) => PurchaseProcessingResult.Complete;
        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason) { }
    }

    [Fact]
    public void SubscriptionIsActiveWhileTheStoreHoldsItsReceipt()
    {
        const string weekly = "com.standin.colorbynumber.weekly";
        try
        {
            ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            builder.AddProduct("com.standin.colorbynumber.vip", ProductType.NonConsumable).AddProduct(weekly, ProductType.Subscription);
            Listener listener = new Listener();
            UnityPurchasing.Initialize(listener, builder);
            SubscriptionTracker_UnityIAP tracker = new SubscriptionTracker_UnityIAP(60, null);
            tracker.Init(builder, listener.Controller);
            tracker.RefreshSubscriptions();
            Assert.False(tracker.IsSubscriptionActive(InAppProduct.SubscriptionWeekly));

            UnityPurchasing.TestPurchasesSucceed = true;
            listener.Controller.InitiatePurchase("com.standin.colorbynumber.vip");
            listener.Controller.InitiatePurchase(weekly);
            Assert.False(tracker.IsSubscriptionActive(InAppProduct.VipAccess));
            Assert.True(tracker.IsSubscriptionActive(InAppProduct.SubscriptionWeekly));
        }
        finally
        {
            UnityPurchasing.TestPurchasesSucceed = false;
        }
    }
}
