using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using SelbeDor;
using StandIn;
using UnityEngine;
using Xunit;

public class ConfigOffersHostTests
{
    [Fact]
    public void VariationDrawnOnFirstStartIsKeptAfterRestart()
    {
        string data = HostProcess.NewDataDir();
        string first = HostProcess.Run(data, "screen", "--resources", HostProcess.CopyResources("container.json", "0-50;1-25;2-25;", "2-1;"));
        Assert.Contains("[Log] ExperimentManager. SetRandomExperiment - Index: 2", first);
        Assert.DoesNotContain("OfferClose", first);

        string second = HostProcess.Run(data, "click ArtItem#0;click GetPremium;screen", "--resources", HostProcess.CopyResources("container.json", "0-50;1-25;2-25;", "1-1;"));
        Assert.DoesNotContain("SetRandomExperiment", second);
        Assert.Contains("BuyVip [image] \"Get VIP\"", HostProcess.Screens(second)[0]);
        Assert.DoesNotContain("for 3 minutes", second);
    }

    [Fact]
    public void OfferShowsWhenTimesAllowAndATakenOfferNeverReturns()
    {
        string res = HostProcess.CopyResources("container.json", "\"600\"", "\"0\"", "\"120\"", "\"0\"", "\"1800\"", "\"0\"", "0-50;1-25;2-25;", "0-1;");
        string data = HostProcess.NewDataDir();
        string menu = "click ArtItem#0;click Back;";
        string take = "click OfferLike;click OfferFollow;";
        string log = HostProcess.Run(data, "screen;click OfferClose;" + menu + take + menu + take + menu + "screen", "--resources", res);

        string[] screens = HostProcess.Screens(log);
        Assert.Contains("OfferClose [image] \"X\" (button)", screens[0]);
        Assert.Single(Regex.Matches(log, @"Offers_BottomPopup\w+ label=Skipped"));
        Assert.Equal(3, Regex.Matches(log, @"Offers_BottomPopup\w+ label=Displayed").Count);
        Assert.Single(Regex.Matches(log, Regex.Escape("[OpenURL] https://www.facebook.com/sampleartpage/")));
        Assert.Single(Regex.Matches(log, Regex.Escape("[OpenURL] https://www.instagram.com/sampleartpage/")));
        Assert.DoesNotContain("OfferText", screens[1]);

        Assert.DoesNotContain("OfferText", HostProcess.Run(data, "screen", "--resources", res));
    }
}

public class ConfigOffersRulesTests : EngineTest
{
    private static ExperimentData Data(string json, bool isDefault) => new ExperimentData(SimpleJSON.JSON.Parse(json), isDefault);

    [Fact]
    public void ExperimentDataMasksAndMerge()
    {
        ExperimentData defaults = Data("{\"freeContentRatio\":\"0.5\",\"videoPremiumTime\":\"10\",\"hasOfferPopup\":\"true\"}", true);
        Assert.Equal(ExperimentData.GetAllVariableNames(), ExperimentData.GetActiveVariableNames(defaults));

        ExperimentData variation = Data("{\"videoPremiumTime\":\"3\",\"hasInterstitials\":\"true\",\"unknown\":\"1\"}", false);
        Assert.Equal(new[] { "videoPremiumTime", "hasInterstitials" }, ExperimentData.GetActiveVariableNames(variation));

        ExperimentData merged = ExperimentData.Merge(defaults, variation);
        Assert.Equal(0.5f, merged.FreeContentRatio);
        Assert.True(merged.HasOfferPopup);
        Assert.Equal(3f, merged.VideoPremiumTime);
        Assert.True(merged.HasInterstitials);
        Assert.Equal(10f, defaults.VideoPremiumTime);
        Assert.False(defaults.HasInterstitials);
        Assert.Equal(ExperimentData.GetActiveVariableNames(variation), ExperimentData.GetActiveVariableNames(merged));

        string all = "{" + string.Join(",", ExperimentData.GetAllVariableNames().Select(n => "\"" + n + "\":\"1\"")) + "}";
        Assert.Equal(ExperimentData.GetAllVariableNames(), ExperimentData.GetActiveVariableNames(Data(all, false)));
    }

    [Fact]
    public void OffersFactoryTakesThePriorityListFirstThenWeighsTheReadyOffers()
    {
        GameObject root = Player.CreateRoot("Offers");
        IOfferManager facebook = root.AddComponent<FacebookLikeOfferManager>();
        IOfferManager instagram = root.AddComponent<InstagramFollowOfferManager>();
        OffersFactory factory = ScriptableObject.CreateInstance<OffersFactory>();
        OfferInfoList Tier(params OfferInfo[] offers) => new OfferInfoList { list = offers.ToList() };

        Scene.Set(factory, "priorityOffers", new List<OfferInfoList> { Tier(new OfferInfo { manager = facebook, weight = 1 }, new OfferInfo { manager = instagram, weight = 3 }) });
        UnityEngine.Random.InitState(7);
        int facebooks = Enumerable.Range(0, 400).Count(i => factory.GetOffer() == facebook);
        Assert.InRange(facebooks, 60, 140);

        Scene.Set(factory, "priorityOffers", new List<OfferInfoList> { Tier(new OfferInfo { manager = instagram }), Tier(), Tier(new OfferInfo { manager = facebook }) });
        Assert.Same(instagram, factory.GetOffer());
        DeviceData.InstagramFollowClicked = true;
        Assert.Same(facebook, factory.GetOffer());
        DeviceData.FacebookLikeClicked = true;
        Assert.Null(factory.GetOffer());
    }

    [Fact]
    public void GtmLoaderReadsEachVariableTypeAndKeepsValuesWhenTheFileIsMissing()
    {
        string json = "{\"containerVersion\":{\"variable\":["
            + "{\"name\":\"Plain\",\"type\":\"c\",\"parameter\":[{\"key\":\"value\",\"value\":\"7\"}]},"
            + "{\"name\":\"Other\",\"type\":\"u\",\"parameter\":[{\"key\":\"value\",\"value\":\"x\"}]},"
            + "{\"name\":\"Col\",\"type\":\"vc\",\"parameter\":[{\"key\":\"value\",\"value\":\"{'a':'1',\\n 'b' : '2'}\"}]},"
            + "{\"name\":\"Exp\",\"type\":\"gae\",\"parameter\":[{\"key\":\"experimentId\",\"value\":\"e\"},{\"key\":\"variations\",\"list\":["
            + "{\"map\":[{\"key\":\"name\",\"value\":\"A\"},{\"key\":\"value\",\"value\":\"{'siema':'A'}\"}]},"
            + "{\"map\":[{\"key\":\"name\",\"value\":\"B\"},{\"key\":\"value\",\"value\":\"{'siema':'B'}\"}]}]}]}]}}";
        GameObject go = Player.CreateRoot("GTM");
        GoogleTagEditorMode editor = go.AddComponent<GoogleTagEditorMode>();
        editor.jsonFile = new TextAsset(json);
        editor.editorValues = new List<GoogleTagEditorMode.Value>();
        GTMLoaderJSON loader = go.AddComponent<GTMLoaderJSON>();

        loader.Reload();
        loader.Reload();
        string expected = "Plain=7 a=1 b=2 siema=A";
        Assert.Equal(expected, string.Join(" ", editor.editorValues.Select(v => v.key + "=" + v.value)));

        editor.jsonFile = null;
        Assert.Contains("[Error] JSON file doesn't exist or it's empty", Capture(loader.Reload));
        Assert.Equal(expected, string.Join(" ", editor.editorValues.Select(v => v.key + "=" + v.value)));
    }

    [Fact]
    public void TagManagerOnDeviceCachesValuesUntilTheyExpireAndFallsBackToEditorStrings()
    {
        Player.Platform = RuntimePlatform.Android;
        DBs.BuildSettingsDB.GtmDummyMode = false;
        try
        {
            GameObject go = Player.CreateRoot("GTM");
            go.AddComponent<GoogleTagEditorMode>().editorValues = new List<GoogleTagEditorMode.Value>
            {
                new GoogleTagEditorMode.Value { key = "Url", value = "editor" }, new GoogleTagEditorMode.Value { key = "Count", value = "5" }
            };
            GoogleTagManagerPlugin gtm = go.AddComponent<GoogleTagManagerPlugin>();
            go.SetActive(true);

            string url = null;
            Assert.Contains("No Value found in container, using default fromEditor. ValueName: Url", Capture(() => url = gtm.GetString("Url")));
            Assert.Equal("editor", url);

            Assert.Equal(0L, gtm.GetLong("Count"));
            var cache = (List<GoogleTagManagerPlugin.CachedValue<long>>)typeof(GoogleTagManagerPlugin)
                .GetField("cachedLongs", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(gtm);
            GoogleTagManagerPlugin.CachedValue<long> entry = Assert.Single(cache);
            Assert.InRange(entry.timeToCache, 1f, 1.5f);
            entry.value = 42;
            entry.refreshedTime = DateTime.Now.AddMinutes(-59);
            Assert.Equal(42L, gtm.GetLong("Count"));
            Assert.Equal(0L, gtm.GetLong("Count", true));

            Assert.Single(cache).value = 42;
            cache[0].refreshedTime = DateTime.Now.AddHours(-1.6);
            Assert.Equal(0L, gtm.GetLong("Count"));
            Assert.Single(cache);
        }
        finally
        {
            DBs.BuildSettingsDB.GtmDummyMode = true;
        }
    }

    [Fact]
    public void TagManagerInDummyModeOnAndroidRefreshesNothingAndReadsEditorNumbersInvariantly()
    {
        Player.Platform = RuntimePlatform.Android;
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            GameObject go = Player.CreateRoot("GTM");
            go.AddComponent<GoogleTagEditorMode>().editorValues = new List<GoogleTagEditorMode.Value> { new GoogleTagEditorMode.Value { key = "Ratio", value = "0.5" } };
            GoogleTagManagerPlugin gtm = go.AddComponent<GoogleTagManagerPlugin>();
            go.SetActive(true);

            gtm.Refresh();
            Assert.Equal(0L, gtm.GetLastRefreshTime());
            Assert.Equal(0.5, gtm.GetDouble("Ratio"));
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void OneTimeEventIsReportedOnceAcrossARestart()
    {
        string first = Capture(() => { Onboarding.Milestones.UndoUsed.LogEvent(); Onboarding.Milestones.UndoUsed.LogEvent(); });
        Assert.Single(Regex.Matches(first, "Onboarding_Milestones label=UndoUsed"));

        Player.Reset();
        string second = Capture(() => { Onboarding.Milestones.UndoUsed.LogEvent(); Onboarding.Milestones.EraserSelected.LogEvent(); });
        Assert.DoesNotContain("UndoUsed", second);
        Assert.Contains("Onboarding_Milestones label=EraserSelected", second);
    }

    [Fact]
    public void GtmTestShowsEveryParameterOfTheShippedContainer()
    {
        StartScene();
        GameObject display = Player.AllGameObjects.First(g => g.name == "GTMTest");

        string text = display.GetComponent<GTMTest>().text.text;
        foreach (string line in new[]
        {
            "isOnline: False", "AdsFreeTimeAfterAppInstalled: 300", "AdsFreeTimeAfterAppStarted: 60", "AdsFreeTimeAfterLastInterstitialShowed: 90",
            "CrossPromoURL: ", "EnableCrossPromoAds: False", "ExperimentWeights: 0-50;1-25;2-25;", "MicroAnalyticsMaxEventsInPack: 50",
            "MicroAnalyticsMaxEventsInQueueBeforeDrop: 500", "MicroAnalyticsSendEventsThreshold: 10", "MicroAnalyticsSendTimeSpan: 60",
            "MicroAnalyticsURL: ", "OffersFreeTimeAfterAppInstalled: 600", "OffersFreeTimeAfterAppStarted: 120", "OffersFreeTimeBetweenOffers: 1800",
        })
        {
            Assert.Contains("\n " + line + "\n", text + "\n");
        }
    }
}
