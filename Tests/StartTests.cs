using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using StandIn;
using Xunit;

public class StartProcessTests
{
    private static string Pressed(string screen) =>
        screen.Split('\n').Single(l => l.Contains("Category [CategoryPressed]")).Split('"')[1];

    [Fact]
    public void StartTabsSwipesAndSecondPageWhileBadCommandsOnlyPrintErrors()
    {
        string log = HostProcess.Run(HostProcess.NewDataDir(),
            "screen;click Sandbox;screen;drag 900 1000 100 1000;screen;drag 900 1000 100 1000;screen;drag 100 1000 900 1000;screen;drag 900 1000 100 1000;"
            + "bogus;click Nope;scroll ScrollView 0;screen");
        string[] s = HostProcess.Screens(log);
        Assert.Equal(6, s.Length);
        Assert.Equal(new[] { "My Gallery", "All", "Sandbox" }, s[0].Split('\n').Where(l => l.Contains("Category [")).Select(l => l.Split('"')[1]));
        Assert.Equal("All", Pressed(s[0]));
        Assert.Equal("Art01,Art02,Art03,Art04,Art05,Art06,Art07,Art08", HostProcess.Items(s[0]));
        Assert.Equal("Sandbox", Pressed(s[1]));
        Assert.Contains("AddSandboxArt", s[1]);
        Assert.Equal(string.Empty, HostProcess.Items(s[1]));
        Assert.Equal("My Gallery", Pressed(s[2]));
        Assert.DoesNotContain("AddSandboxArt", s[2]);
        Assert.Equal("All", Pressed(s[3]));
        Assert.Equal("Art01,Art02,Art03,Art04,Art05,Art06,Art07,Art08", HostProcess.Items(s[3]));
        Assert.Equal("My Gallery", Pressed(s[4]));
        Assert.Contains("[Host] error: unknown command bogus", log);
        Assert.Contains("[Host] error: no button Nope", log);
        Assert.Equal("All", Pressed(s[5]));
        Assert.Equal("Art01,Art02,Art03,Art04,Art05,Art06,Art07,Art08,Art09,Art10,Art11,Art12", HostProcess.Items(s[5]));
    }

    [Fact]
    public void EachScrollToTheBottomLoadsTheNextPage()
    {
        string resources = HostProcess.CopyResources("ArtDB.json", "\"DBs/Arts/Art12\"", "\"DBs/Arts/Art12\", \"DBs/Arts/Art13\", \"DBs/Arts/Art14\", \"DBs/Arts/Art15\", \"DBs/Arts/Art16\", \"DBs/Arts/Art17\", \"DBs/Arts/Art18\", \"DBs/Arts/Art19\"");
        for (int i = 13; i <= 19; i++)
        {
            File.Copy(Path.Combine(resources, "Arts", "Art01.png"), Path.Combine(resources, "Arts", "Art" + i + ".png"));
            File.WriteAllText(Path.Combine(resources, "DBs", "Arts", "Art" + i + ".json"), "{ \"id\": \"Art" + i + "\", \"sprite\": \"Arts/Art" + i + "\", \"categories\": [\"Other\"] }");
        }
        string[] s = HostProcess.Screens(HostProcess.Run(HostProcess.NewDataDir(), "screen;scroll ScrollView 0;screen;scroll ScrollView 0;screen", "--resources", resources));
        Assert.Equal(new[] { 8, 16, 19 }, s.Select(screen => HostProcess.Items(screen).Split(',').Length));
    }

    [Fact]
    public void StartingAgainWithTheSameDataFindsTheSameState()
    {
        string data = HostProcess.NewDataDir();
        HostProcess.Run(data, "click ArtItem#2;tile 5 5;frames 30;tile 5 5;click Back;click Back");
        string log = HostProcess.Run(data, "screen;click My Gallery;screen;click ArtItem#0;screen");
        string[] s = HostProcess.Screens(log);
        Assert.Equal("All", Pressed(s[0]));
        Assert.Equal("Art03", HostProcess.Items(s[1]));
        Assert.Contains("World: picture Art03 open, mode Normal, 1/256 pixels correct", log);
    }
}

public class StartRulesTests : EngineTest
{
    [Fact]
    public void CategoriesFollowArtDbOrderAndNextPreviousWrapOnlyWhenAllowed()
    {
        Assert.Equal(ArtCategory.Other, ArtDBHelper.GetDefaultCategory());
        Assert.Equal(new[] { ArtCategory.MyGallery, ArtCategory.Other, ArtCategory.Sandbox },
            ArtDBHelper.OrderCategoryList(new List<ArtCategory> { ArtCategory.Sandbox, ArtCategory.Other, ArtCategory.MyGallery }));
        Assert.Equal(new[] { ArtCategory.MyGallery, ArtCategory.Sandbox },
            ArtDBHelper.OrderCategoryList(new List<ArtCategory> { ArtCategory.Sandbox, ArtCategory.MyGallery }));
        Assert.Equal(ArtCategory.Sandbox, ArtDBHelper.GetNextCategory(ArtCategory.Other, true));
        Assert.Equal(ArtCategory.MyGallery, ArtDBHelper.GetNextCategory(ArtCategory.Sandbox, true));
        Assert.Equal(ArtCategory.Sandbox, ArtDBHelper.GetNextCategory(ArtCategory.Sandbox, false));
        Assert.Equal(ArtCategory.Other, ArtDBHelper.GetPreviousCategory(ArtCategory.Sandbox, true));
        Assert.Equal(ArtCategory.Sandbox, ArtDBHelper.GetPreviousCategory(ArtCategory.MyGallery, true));
        Assert.Equal(ArtCategory.MyGallery, ArtDBHelper.GetPreviousCategory(ArtCategory.MyGallery, false));
        StartScene();
        Assert.Equal(12, ArtDBHelper.GetArtForCategory(ArtCategory.Other).Count);
        Assert.Empty(ArtDBHelper.GetArtForCategory(ArtCategory.Sandbox));
    }

    [Fact]
    public void AllPagesAreRangesAndARemoteIdGapEmptiesThePageUntilTheIndexFillsIt()
    {
        using (PictureServer server = new PictureServer())
        {
            server.Index = server.Url + "arts\n5,r5,1,0\n4,r4,1,0\n2,r2,1,0\n";
            BuiltScene scene = StartScene(server.Url + "index.txt");
            WaitForContent(scene);
            ArtsInfoProvider provider = Player.AllGameObjects.Select(go => go.GetComponent<ArtsInfoProvider>()).First(p => p != null);
            string answer = "pending";
            Action<int, int, bool> page = (start, count, download) =>
            {
                answer = "pending";
                provider.GetArtsInfo(l => answer = l == null ? "null" : string.Join(",", l.Select(a => a.ID)), start, count, "Other", download);
            };

            page(0, 8, false);
            Assert.Equal("null", answer);
            page(1, 2, false);
            Assert.Equal("null", answer);

            server.Index = server.Url + "arts\n5,r5,1,0\n4,r4,1,0\n3,r3,1,0\n2,r2,1,0\n";
            page(0, 8, true);
            Assert.Equal("pending", answer);
            WaitForContent(scene);
            Assert.Equal("r5,r4,r3,r2,Art01,Art02,Art03,Art04", answer);

            page(8, 8, false);
            Assert.Equal("Art05,Art06,Art07,Art08,Art09,Art10,Art11,Art12", answer);
            page(12, 8, false);
            Assert.Equal("Art09,Art10,Art11,Art12", answer);
            page(16, 8, false);
            Assert.Equal("null", answer);
            page(20, 8, false);
            Assert.Equal("null", answer);
        }
    }

    private static void WaitForContent(BuiltScene scene)
    {
        DateTime end = DateTime.UtcNow.AddSeconds(10);
        do
        {
            Thread.Sleep(10);
            Program.Frames(1);
        }
        while (scene.RemoteContent.LoadingContentInfo && DateTime.UtcNow < end);
        Assert.False(scene.RemoteContent.LoadingContentInfo);
    }
}
