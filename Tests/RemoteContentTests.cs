using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using StandIn;
using Xunit;

public class RemoteContentProcessTests
{
    [Fact]
    public void RemotePicturesComeFirstDownloadOpenAndRetryAfterAFailure()
    {
        using (PictureServer server = new PictureServer())
        {
            server.Index = server.Url + "arts\n3,pic3,1,0\nnot,a,line\n2,pic2,1,1\n1,pic1,1,0\n";
            server.Files["/arts/pic3.dat"] = PictureServer.Encrypt("Art03.png", Scene.AESKey);
            server.Files["/arts/pic2.dat"] = PictureServer.Encrypt("Art02.png", Scene.AESKey);
            server.Files["/arts/pic1.dat"] = PictureServer.Encrypt("Art01.png", Scene.AESKey);
            server.FailOnce.Add("/arts/pic1.dat");
            string data = HostProcess.NewDataDir();
            string log = HostProcess.Run(data, "wait 3;screen;click ArtItem#2;wait 2;screen;click ArtItem#1;click Close;"
                + "click ArtItem#0;tile 5 5;wait 1;tile 5 5;screen", "--content", server.Url + "index.txt");
            string[] s = HostProcess.Screens(log);
            string[] items = s[0].Split('\n').Where(l => l.Contains("ArtItem [")).ToArray();

            Assert.Contains("[Error] Remote art parsing failed !", log);
            Assert.Equal(8, items.Length);
            Assert.Equal("  ArtItem [FrameFree] [image] (button)", items[0]);
            Assert.Equal("  ArtItem [FramePremium] [image] (button)", items[1]);
            Assert.Equal("  ArtItem [FrameFree] \"No connection. Tap to retry\" (button)", items[2]);
            Assert.Equal("  ArtItem [FrameFree] [Art01] (button)", items[3]);
            Assert.Contains("  ArtItem [FrameFree] [image] (button)\n  ArtItem [FramePremium] [image] (button)\n  ArtItem [FrameFree] [image] (button)\n"
                + "  ArtItem [FrameFree] [Art01] (button)", s[1]);
            Assert.Contains("[Analytics] Premium_PopupInScroll label=Displayed", log);
            Assert.Contains("World: picture pic3 open, mode Normal, 1/256 pixels correct", log);
            Assert.True(File.Exists(Path.Combine(data, "RA_pic1.dat")) && File.Exists(Path.Combine(data, "RA_pic2.dat")));
            Assert.Equal(new[] { "1,pic1,1,0", "2,pic2,1,1", "3,pic3,1,0" }, File.ReadAllLines(Path.Combine(data, "RemoteContent.dat")));
        }
    }
}

public class RemoteContentRulesTests : EngineTest
{
    private static readonly MethodInfo Merge = typeof(ArtsInfoProvider).GetMethod("MergeLists", BindingFlags.Instance | BindingFlags.NonPublic);

    private static RemoteArtInfo Remote(int remoteId, string id) => RemoteArtInfo.Parse(remoteId + "," + id + ",1,0");

    [Theory]
    [InlineData("0", 0, 0)]
    [InlineData("0.5", 4, 8)]
    [InlineData("1", 12, 12)]
    public void TheFreeContentRatioShowsAboutThatShareOfFreePictures(string ratio, int least, int most)
    {
        StartScene(resources: HostProcess.CopyResources("ExperimentConfigDB.json", "\"freeContentRatio\": 1", "\"freeContentRatio\": " + ratio));
        Assert.InRange(DBs.ArtDB.AllAvailableArts.Count, least, most);
    }

    [Fact]
    public void MergeKeepsRemoteIdsDescendingAheadOfLocalsAndSkipsKnownIds()
    {
        ArtsInfoProvider provider = Player.CreateRoot("Provider").AddComponent<ArtsInfoProvider>();
        List<IArtInfo> list = new List<IArtInfo>();
        Merge.Invoke(provider, new object[] { list, new List<RemoteArtInfo> { Remote(4, "r4") } });
        Assert.Equal("r4", string.Join(",", list.Select(a => a.ID)));

        list = new List<IArtInfo> { Remote(5, "r5"), Remote(2, "r2"), new ArtInfo("L1", null, null, false), new ArtInfo("L2", null, null, false) };
        Merge.Invoke(provider, new object[] { list, new List<RemoteArtInfo> { Remote(3, "r3"), Remote(6, "r6"), Remote(1, "r1"), Remote(5, "dup5"), Remote(4, "r4") } });
        Assert.Equal("6,5,4,3,2,1,-1,-1", string.Join(",", list.Select(a => a.RemoteID)));
        Assert.Equal("r6,r5,r4,r3,r2,r1", string.Join(",", list.Take(6).Select(a => a.ID)));
    }

    [Fact]
    public void ContentFileIsFetchedAgainAfterTheRefreshTimeOrHalfAMinuteWhileNoneArrived()
    {
        StartScene();
        ArtsInfoProvider provider = Player.AllGameObjects.Select(go => go.GetComponent<ArtsInfoProvider>()).First(p => p != null);
        FieldInfo last = typeof(ArtsInfoProvider).GetField("lastTimeContentFileDownloaded", BindingFlags.Instance | BindingFlags.NonPublic);
        FieldInfo arrived = typeof(ArtsInfoProvider).GetField("wasContentFileDownloaded", BindingFlags.Instance | BindingFlags.NonPublic);
        Func<double, bool, bool> refreshes = (secondsAgo, wasDownloaded) =>
        {
            last.SetValue(provider, DateTime.UtcNow.AddSeconds(-secondsAgo));
            arrived.SetValue(provider, wasDownloaded);
            Program.Frames(300);
            return (DateTime.UtcNow - (DateTime)last.GetValue(provider)).TotalSeconds < 5;
        };

        Assert.False(refreshes(40, true));
        Assert.True(refreshes(70, true));
        Assert.False(refreshes(20, false));
        Assert.True(refreshes(40, false));
    }

    [Fact]
    public void APictureIdLeadingOutOfTheDataFolderIsRefusedAndNotShown()
    {
        BuiltScene scene = StartScene();
        string name = "escape" + Guid.NewGuid().ToString("N");
        string outside = Path.GetFullPath(Path.Combine(DataDir, "..", name + ".dat"));
        RemoteArtInfo evil = Remote(9, "x/../../" + name);
        List<string> reports = new List<string>();
        Action<string, bool> listen = (id, ok) => reports.Add(id + ":" + ok);
        RemoteContentController.OnRemoteArtDownloaded += listen;
        MethodInfo downloaded = typeof(RemoteContentController).GetMethod("OnRemoteArtDownloadedCallback", BindingFlags.Instance | BindingFlags.NonPublic);
        try
        {
            downloaded.Invoke(scene.RemoteContent, new object[] { new byte[] { 1, 2, 3 }, evil });
            Assert.False(File.Exists(outside));
            File.WriteAllBytes(outside, PictureServer.Encrypt("Art01.png", Scene.AESKey));
            Assert.False(evil.IsSpriteAvailable());

            downloaded.Invoke(scene.RemoteContent, new object[] { PictureServer.Encrypt("Art01.png", Scene.AESKey), Remote(8, "fine") });
            Assert.Equal(new[] { "x/../../" + name + ":False", "fine:True" }, reports);
            Assert.Equal(new[] { "8,fine,1,0" }, File.ReadAllLines(Path.Combine(DataDir, "RemoteContent.dat")));
            Assert.Equal(16, Remote(8, "fine").Sprite.texture.width);
        }
        finally
        {
            RemoteContentController.OnRemoteArtDownloaded -= listen;
            File.Delete(outside);
        }
    }
}
