using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using StandIn;
using UnityEngine;
using Xunit;

public class ShareCrossPromoProcessTests
{
    private static readonly Color Blue = new Color(0f, 0f, 1f, 1f);
    private static readonly Color Red = new Color(1f, 0f, 0f, 1f);
    private const string FinishPicture = "click ArtItem#0;tile 0 0;frames 30;click Color1;tile 0 0;tile 1 1;click Color2;tile 1 0;tile 0 1;frames 30";

    /// <summary>A copy of the shipped Resources whose Art01 is 16x16 with four colourable pixels (two blue, two red).</summary>
    private static string TinyPictureResources(string crossPromoUrl = null)
    {
        string dir = HostProcess.NewDataDir();
        string source = Path.Combine(AppContext.BaseDirectory, "Resources");
        foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
        {
            string target = Path.Combine(dir, Path.GetRelativePath(source, file));
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(file, target);
        }
        Texture2D art = new Texture2D(16, 16);
        art.SetPixel(0, 0, Blue);
        art.SetPixel(1, 1, Blue);
        art.SetPixel(1, 0, Red);
        art.SetPixel(0, 1, Red);
        File.WriteAllBytes(Path.Combine(dir, "Arts", "Art01.png"), art.EncodeToPNG());
        if (crossPromoUrl != null)
        {
            string container = Path.Combine(dir, "GTM", "container.json");
            File.WriteAllText(container, File.ReadAllText(container)
                .Replace("\"EnableCrossPromoAds\", \"type\": \"c\", \"parameter\": [{ \"type\": \"template\", \"key\": \"value\", \"value\": \"false\"",
                         "\"EnableCrossPromoAds\", \"type\": \"c\", \"parameter\": [{ \"type\": \"template\", \"key\": \"value\", \"value\": \"true\"")
                .Replace("\"CrossPromoURL\", \"type\": \"c\", \"parameter\": [{ \"type\": \"template\", \"key\": \"value\", \"value\": \"\"",
                         "\"CrossPromoURL\", \"type\": \"c\", \"parameter\": [{ \"type\": \"template\", \"key\": \"value\", \"value\": \"" + crossPromoUrl + "\""));
        }
        return dir;
    }

    [Theory]
    [InlineData("Android", new[] { "native", "instagram" }, new[] { "OnPostingCompleteFacebookAndroid isSuccess = True", "[Toast] Facebook app not found." })]
    [InlineData("IPhonePlayer", new[] { "native", "facebook", "instagram" }, new[] { "Posting to Facebook no errors. isSuccess = True", "Posting to Instagram no errors. isSuccess = True" })]
    public void SharingAFinishedPictureWritesItsPngsAndReportsAndOnlyAndroidAsksForARating(string platform, string[] pngs, string[] lines)
    {
        string data = HostProcess.NewDataDir();
        string log = HostProcess.Run(data, FinishPicture + ";screen;click ShareNative;click ShareFacebook;click ShareInstagram",
            "--platform", platform, "--resources", TinyPictureResources());

        Assert.Contains("4/4 pixels correct", log);
        Assert.Equal(platform == "Android", log.Contains("[Dialog] Rate My Pixels: "));
        Assert.All(lines, line => Assert.Contains(line, log));
        Assert.Equal(pngs.OrderBy(p => p), Directory.GetFiles(data, "share_*.png").Select(f => Path.GetFileNameWithoutExtension(f).Substring(6)).OrderBy(p => p));
        Texture2D shared = new Texture2D(1, 1);
        shared.LoadImage(File.ReadAllBytes(Path.Combine(data, "share_native.png")));
        Assert.Equal(new[] { Blue, Red, Red, Blue, Color.clear },
            new[] { shared.GetPixel(0, 0), shared.GetPixel(1, 0), shared.GetPixel(0, 1), shared.GetPixel(1, 1), shared.GetPixel(5, 5) });
    }

    [Fact]
    public void CrossPromoShowsAGameFromTheServedListAndNothingWhenTheListFails()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
        probe.Stop();
        using (HttpListener server = new HttpListener())
        {
            server.Prefixes.Add(url);
            server.Start();
            Task.Run(() =>
            {
                while (server.IsListening)
                {
                    HttpListenerContext c = server.GetContext();
                    byte[] body = Encoding.UTF8.GetBytes("[{\"GameName\":\"Pixel Puzzles\",\"GameID\":\"com.example.puzzles\",\"Probability\":1,\"Version\":1},"
                        + "{\"GameName\":\"Dot Painter\",\"GameID\":\"com.example.dots\",\"Probability\":0,\"Version\":1},"
                        + "{\"GameName\":\"No Id\",\"Probability\":9,\"Version\":1}]");
                    c.Response.StatusCode = c.Request.Url.AbsolutePath == "/games.json" ? 200 : 404;
                    c.Response.OutputStream.Write(body, 0, c.Response.StatusCode == 200 ? body.Length : 0);
                    c.Response.Close();
                }
            });

            string log = HostProcess.Run(HostProcess.NewDataDir(), "wait 2;screen;click CrossPromoGame", "--resources", TinyPictureResources(url + "games.json"));
            Assert.Contains("[Error] CrossPromo: JSON Error : True:False:True:True", log);
            Assert.Contains("CrossPromoGame [image] \"Pixel Puzzles\" (button)", log);
            Assert.Contains("[OpenURL] https://play.google.com/store/apps/details?id=com.example.puzzles", log);

            log = HostProcess.Run(HostProcess.NewDataDir(), "wait 2;click ArtItem#1;screen", "--resources", TinyPictureResources(url + "missing.json"));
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
        Timelapse.OnTimelapseEnded = a => { };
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
        Assert.Empty(dialogs());
        Assert.Equal(0, PlayerPrefs.GetInt("RATE_PREFS_KEY", -1));

        Timelapse.OnTimelapseEnded(false);
        dialogs().Single().ActionComplete(answer);
        Assert.Equal(status, PlayerPrefs.GetInt("RATE_PREFS_KEY", -1));
        Player.Frame(1f / 30f);
        Timelapse.OnTimelapseEnded(false);
        Assert.Empty(dialogs());
    }
}
