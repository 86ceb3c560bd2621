using System.IO;
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

public class StoredDataTests : EngineTest
{
    [Fact]
    public void AntiHackValuesSurviveRestartAndTamperedOnesReadAsDefault()
    {
        new AntiHackInt("coins") { p_value = -1234 }.SaveToPrefs();
        new AntiHackString("name") { p_value = "Zoë, 7" }.SaveToPrefs();
        Player.Reset();
        AntiHackInt coins = new AntiHackInt("coins");
        AntiHackString name = new AntiHackString("name");
        coins.LoadFromPrefs();
        name.LoadFromPrefs();
        Assert.Equal(-1234, coins.p_value);
        Assert.Equal("Zoë, 7", name.p_value);

        PlayerPrefs.SetString("coins", new SimpleAES().Encrypt("99999|::AAA::|-1234"));
        PlayerPrefs.SetString("name", "Zoë, 7|::AAA::|Zoë, 7");
        coins.LoadFromPrefs();
        name.LoadFromPrefs();
        Assert.Equal(0, coins.p_value);
        Assert.Null(name.p_value);

        new AntiHackString("name").SaveToPrefs();
        name.p_value = "stale";
        name.LoadFromPrefs();
        Assert.Null(name.p_value);
    }

    [Fact]
    public void ProgressTextureSurvivesPngSaveAndLoad()
    {
        Texture2D art = new Texture2D(3, 2, TextureFormat.RGBA32, false);
        art.SetPixel(0, 0, HostProcess.Red);
        art.SetPixel(1, 0, HostProcess.Blue);
        art.SetPixel(2, 0, HostProcess.Red);
        art.SetPixel(0, 1, HostProcess.Blue);
        art.SetPixel(1, 1, Color.clear);
        art.SetPixel(2, 1, HostProcess.Red);
        Sprite sprite = Sprite.Create(art, new Rect(0, 0, 3, 2), Vector2.zero, 1f);

        GameObject root = Player.CreateRoot("root");
        LocalArtsProgressAccess access = root.AddComponent<LocalArtsProgressAccess>();
        Assert.False(access.WasArtColoringStarted("a1", false));
        LocalArtProgess fresh = access.GetArt("a1", sprite, false);
        CustomTexture2D p = fresh.ArtProgress;
        Assert.Equal(new Color(1 / 255f, 0f, 128 / 255f, 1f), p[0, 0]);
        Assert.Equal(new Color(2 / 255f, 0f, 128 / 255f, 1f), p[1, 0]);
        Assert.Equal(new Color(0f, 0f, 0f, 0f), p[1, 1]);
        Assert.Equal(5, fresh.ColorablePixelsCount);
        Assert.Equal(0, fresh.CorrectPixels);

        p.SetChannelValue(0, 0, 1, "G");
        p.SetChannelValue(1, 0, 1, "G");
        p.Apply();
        access.SaveArt("a1", fresh, false);
        Color[] saved = p.AsTexture2D().GetPixels();

        LocalArtsProgressAccess reopened = root.AddComponent<LocalArtsProgressAccess>();
        Assert.True(reopened.WasArtColoringStarted("a1", false));
        Assert.False(reopened.WasArtColoringStarted("a1", true));
        Assert.Equal(0, reopened.GetArt("a1", sprite, true).CorrectPixels);
        LocalArtProgess loaded = reopened.GetArt("a1", sprite, false);
        Assert.Equal(3, loaded.ArtProgress.Width);
        Assert.Equal(2, loaded.ArtProgress.Height);
        Assert.Equal(saved, Enumerable.Range(0, 6).Select(i => loaded.ArtProgress[i]).ToArray());
        Assert.Equal(1, loaded.CorrectPixels);
    }

    [Theory]
    [InlineData(",12,art_x,3,1,", "12,art_x,3,1")]
    [InlineData("7,b,1,5", "7,b,1,1")]
    [InlineData("x,a,1,0", null)]
    [InlineData("5,a,1", null)]
    public void RemoteArtLineParses(string line, string expected)
    {
        Assert.Equal(expected, RemoteArtInfo.Parse(line)?.ToString());
    }

    [Fact]
    public void RemoteArtsKeepRemoteIdOrderAcrossReload()
    {
        RemoteArtsInfo infos = new RemoteArtsInfo();
        infos.Add(RemoteArtInfo.Parse("30,c,1,0"));
        infos.Add(RemoteArtInfo.Parse("10,a,1,1"));
        infos.Add(RemoteArtInfo.Parse("20,b,2,0"));
        File.AppendAllText(Path.Combine(Player.DataPath, "RemoteContent.dat"), "broken line\n");

        RemoteArtsInfo reloaded = new RemoteArtsInfo();
        Assert.Equal(new[] { "10,a,1,1", "20,b,2,0", "30,c,1,0" }, reloaded.Select(a => a.ToString()));
        Assert.Equal(3, reloaded.Count);
    }
}
