using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using StandIn;
using UnityEngine;
using Xunit;

public class ShareCrossPromoProcessTests
{
    private const string FinishPicture = "click ArtItem#0;tile 0 0;frames 30;click Color1;tile 0 0;tile 1 1;click Color2;tile 1 0;tile 0 1;frames 30";

    /// <summary>A copy of the shipped Resources, GTM/container.json edited (pairs of old, new text), whose Art01 is 16x16 with four colourable pixels (two blue, two red).</summary>
    private static string TinyPictureResources(params string[] edits) =>
        HostProcess.Art01(HostProcess.CopyResources("container.json", edits), (0, 0, HostProcess.Blue), (1, 1, HostProcess.Blue), (1, 0, HostProcess.Red), (0, 1, HostProcess.Red));

    [Theory]
    [InlineData("Android", new[] { "native", "instagram" }, new[] { "OnPostingCompleteFacebookAndroid isSuccess = True", "[Toast] Facebook app not found." })]
    [InlineData("IPhonePlayer", new[] { "native", "facebook", "instagram" }, new[] { "Posting to Facebook no errors. isSuccess = True", "Posting to Instagram no errors. isSuccess = True" })]
    public void SharingAFinishedPictureWritesItsPngsAndReportsAndOnlyAndroidAsksForARating(string platform, string[] pngs, string[] lines)
    {
        string data = HostProcess.NewDataDir();
        string log = HostProcess.Run(data, FinishPicture + ";screen;click ShareNative;click ShareFacebook;click ShareInstagram;frames 60;dialog RATED",
            "--platform", platform, "--resources", TinyPictureResources());

        Assert.Contains("4/4 pixels correct", log);
        Assert.Equal(platform == "Android", log.Contains("[Dialog] Rate My Pixels: ") && log.Contains("(answers: RATED, REMIND, DECLINED, CLOSED)"));
        Assert.Equal(platform == "Android", log.Contains("> dialog RATED\n[OpenURL] market://details?id=com.example.colorapp"));
        Assert.Equal(platform == "Android", File.ReadAllText(Path.Combine(data, "PlayerPrefs.json")).Contains("\"RATE_PREFS_KEY\": 1"));
        Assert.All(lines, line => Assert.Contains(line, log));
        Assert.Equal(pngs.OrderBy(p => p), Directory.GetFiles(data, "share_*.png").Select(f => Path.GetFileNameWithoutExtension(f).Substring(6)).OrderBy(p => p));
        Texture2D shared = new Texture2D(1, 1);
        shared.LoadImage(File.ReadAllBytes(Path.Combine(data, "share_native.png")));
        Assert.Equal(new[] { HostProcess.Blue, HostProcess.Red, HostProcess.Red, HostProcess.Blue, Color.clear },
            new[] { shared.GetPixel(0, 0), shared.GetPixel(1, 0), shared.GetPixel(0, 1), shared.GetPixel(1, 1), shared.GetPixel(5, 5) });
    }

    [Fact]
    public void CrossPromoShowsAGameFromTheServedListAndNothingWhenTheListFails()
    {
        using (PictureServer server = new PictureServer())
        {
            server.Files["/games.json"] = Encoding.UTF8.GetBytes("[{\"GameName\":\"Pixel Puzzles\",\"GameID\":\"com.example.puzzles\",\"Probability\":1,\"Version\":1},"
                + "{\"GameName\":\"Dot Painter\",\"GameID\":\"com.example.dots\",\"Probability\":0,\"Version\":1},"
                + "{\"GameName\":\"No Id\",\"Probability\":9,\"Version\":1}]");
            string Value(string name, string value) => HostProcess.ContainerValue(name) + value + "\"";
            string Resources(string list) => TinyPictureResources(Value("EnableCrossPromoAds", "false"), Value("EnableCrossPromoAds", "true"),
                Value("CrossPromoURL", string.Empty), Value("CrossPromoURL", server.Url + list));

            string log = HostProcess.Run(HostProcess.NewDataDir(), "wait 2;screen;click CrossPromoGame", "--resources", Resources("games.json"));
            Assert.Contains("[Error] CrossPromo: JSON Error : True:False:True:True", log);
            Assert.Contains("CrossPromoGame [image] \"Pixel Puzzles\" (button)", log);
            Assert.Contains("[OpenURL] https://play.google.com/store/apps/details?id=com.example.puzzles", log);

            log = HostProcess.Run(HostProcess.NewDataDir(), "wait 2;click ArtItem#1;screen", "--resources", Resources("missing.json"));
            Assert.Contains("[Warning] CrossPromo: games list not loaded, error 404", log);
            Assert.DoesNotContain("CrossPromoGame", log);
            Assert.Contains("picture Art02 open", log);
        }
    }
}

public class ShareCrossPromoRulesTests : EngineTest
{
    [Fact]
    public void GamesListKeepsCompleteEntriesAndSkipsOnesMissingARequiredKey()
    {
        List<GamesInfo> games = GamesInfo.ParseJsonToGamesInfo("[{\"GameName\":\"A\",\"GameID\":\"1\",\"HaveIcon\":true,\"Probability\":0.5,\"Version\":2},"
            + "{\"GameName\":\"B\",\"GameID\":\"2\",\"Probability\":3,\"Version\":1},"
            + "{\"GameName\":\"C\",\"Probability\":3,\"Version\":1},{\"GameName\":\"D\",\"GameID\":\"4\",\"Version\":1}]");

        Assert.Equal(new[] { "A 1 True 0.5 2", "B 2 False 3 1" },
            games.Select(g => string.Join(" ", g.GameName, g.GameID, g.HaveIcon, g.Probability.ToString(System.Globalization.CultureInfo.InvariantCulture), g.Version)));
        Assert.ThrowsAny<Exception>(() => GamesInfo.ParseJsonToGamesInfo("{\"GameName\":\"A\"}"));
    }

    [Theory]
    [InlineData(AndroidDialogResult.RATED, 1)]
    [InlineData(AndroidDialogResult.DECLINED, 2)]
    public void RateDialogAfterAFinishedPictureUntilRatedOrDeclined(AndroidDialogResult answer, int status)
    {
        Player.Platform = RuntimePlatform.Android;
        GameObject root = Player.CreateRoot("Rate");
        root.AddComponent<RateMeController>();
        root.SetActive(true);
        Func<AndroidRateUsPopUp[]> dialogs = () => Player.AllGameObjects.Select(g => g.GetComponent<AndroidRateUsPopUp>()).Where(d => d != null).ToArray();

        Timelapse.OnTimelapseEnded(true);
        Assert.Empty(dialogs());
        Timelapse.OnTimelapseEnded(false);
        Assert.Single(dialogs());
        Player.Frame(1f / 30f);
        Player.Frame(1f / 30f);
        dialogs().Single().Answer(AndroidDialogResult.CLOSED);
        Player.Frame(1f / 30f);
        Assert.Empty(dialogs());
        Assert.Equal(0, PlayerPrefs.GetInt("RATE_PREFS_KEY", -1));

        Timelapse.OnTimelapseEnded(false);
        dialogs().Single().Answer(answer);
        Assert.Equal(status, PlayerPrefs.GetInt("RATE_PREFS_KEY", -1));
        Player.Frame(1f / 30f);
        Timelapse.OnTimelapseEnded(false);
        Assert.Empty(dialogs());
    }
}
