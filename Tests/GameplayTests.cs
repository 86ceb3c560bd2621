using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// A Resources copy whose Art01 is a 16x16 picture of 5 colourable pixels (the rest transparent):
/// red (colour 1) at (4,4) (5,4) (4,5), blue (colour 2) at (5,5) (6,5). Pictures narrower than the
/// start zoom (10) can't be coloured, since the zoom never leaves the preview.
/// </summary>
public static class GameplayData
{
    private static readonly Lazy<string> resources = new Lazy<string>(() => HostProcess.Art01(HostProcess.CopyResources(),
        (4, 4, HostProcess.Red), (5, 4, HostProcess.Red), (4, 5, HostProcess.Red), (5, 5, HostProcess.Blue), (6, 5, HostProcess.Blue)));

    public static string Resources => resources.Value;

    /// <summary>The painted palette index (G) of each pixel of a saved progress file, "x y g" for the painted ones.</summary>
    public static string Painted(string file)
    {
        Texture2D t = new Texture2D(2, 2, TextureFormat.RGBA32, false);
        Assert.True(t.LoadImage(File.ReadAllBytes(file)));
        List<string> painted = new List<string>();
        for (int y = 0; y < t.height; y++)
        {
            for (int x = 0; x < t.width; x++)
            {
                int g = t.GetPixel(x, y).g.AsColor0_255();
                if (g != 0)
                {
                    painted.Add(x + " " + y + " " + g);
                }
            }
        }
        return string.Join(",", painted);
    }
}

public class GameplayProcessTests
{
    private static List<string> Worlds(string log) =>
        log.Split('\n').Where(l => l.StartsWith("  World: ")).Select(l => l.Substring(9)).ToList();

    [Fact]
    public void ColourEraseUndoFinishWatchTimelapseThenGalleryAndRestartKeepIt()
    {
        string data = HostProcess.NewDataDir();
        string log = HostProcess.Run(data, "click ArtItem#0;tile 4 4;frames 30;tile 4 4;tile 5 4;screen;click Color0;tile 5 4;screen;click Undo;screen;"
            + "click Color1;tile 4 5;click Color2;tile 5 5;tile 6 5;screen;tile 6 5;frames 30;screen;tile 6 5;frames 30;screen;click Back;click Back;screen;"
            + "click ArtItem#2;tile 5 5;frames 30;tile 5 5;click Back;click Back;click My Gallery;screen", "--resources", GameplayData.Resources);
        List<string> w = Worlds(log);
        string[] s = HostProcess.Screens(log);
        Assert.Contains("Color1 [image #FF0000] \"1\"", s[0]);
        Assert.Contains("Color2 [image #0000FF] \"2\"", s[0]);
        Assert.Equal("picture Art01 open, mode Normal, 2/5 pixels correct, 2 painted, camera (8, 6) zoom 10", w[0]);
        Assert.Contains("1/5 pixels", w[1]);
        Assert.Contains("2/5 pixels", w[2]);
        // Finished: the timelapse clears the picture and repaints it at the preview zoom; taps do nothing meanwhile.
        Assert.Equal("picture Art01 open, mode Normal, 5/5 pixels correct, 0 painted, camera (8, 6) zoom 16", w[3]);
        Assert.Equal("picture Art01 open, mode Normal, 5/5 pixels correct, 5 painted, camera (8, 6) zoom 16", w[4]);
        Assert.Contains("FinishedColoring pictureID=Art01", log);
        // The timelapse has ended: input is back, a tap zooms in to the start position.
        Assert.EndsWith("5/5 pixels correct, 5 painted, camera (8, 6) zoom 10", w[5]);
        Assert.Equal("no picture open", w[6]);
        Assert.StartsWith("Art01*,Art02,Art03", HostProcess.Items(s[6]));
        Assert.Equal("Art03,Art01*", HostProcess.Items(s[7]));

        log = HostProcess.Run(data, "click My Gallery;screen;click ArtItem#1;screen;click Back;click All;click My Gallery;screen");
        s = HostProcess.Screens(log);
        Assert.Equal("Art03,Art01*", HostProcess.Items(s[0]));
        Assert.Contains("World: picture Art01 open, mode Normal, 5/5 pixels correct", s[1]);
        Assert.Equal("Art01*,Art03", HostProcess.Items(s[2]));
    }

    [Fact]
    public void HoldingThenDraggingPaintsTheStrokeAndUndoRightAfterTakesItBack()
    {
        // At zoom 10 a tile is 96 pixels: (204, 816) is tile (4,4), (300, 816) tile (5,4), both red.
        string log = HostProcess.Run(HostProcess.NewDataDir(), "click ArtItem#0;tile 4 4;frames 30;drag 204 816 300 816 0.5;screen;click Undo;screen",
            "--resources", GameplayData.Resources);
        List<string> w = Worlds(log);
        Assert.Equal("picture Art01 open, mode Normal, 2/5 pixels correct, 2 painted, camera (8, 6) zoom 10", w[0]);
        Assert.Equal("picture Art01 open, mode Normal, 0/5 pixels correct, 0 painted, camera (8, 6) zoom 10", w[1]);
    }

    [Fact]
    public void WrongColourIsPaintedNotCountedAndDragsOrTapsOutsideChangeNothing()
    {
        string data = HostProcess.NewDataDir();
        // The drag starts on (5,5), blue, with blue selected; tile -2 8 is outside the picture, 7 7 transparent.
        string log = HostProcess.Run(data, "click ArtItem#0;tile 4 4;frames 30;click Color2;tile 4 4;screen;drag 300 912 900 912;frames 30;screen;tile -2 8;tile 7 7;frames 5;screen;pinch 0.5;screen",
            "--resources", GameplayData.Resources);
        List<string> w = Worlds(log);
        Assert.Equal("picture Art01 open, mode Normal, 0/5 pixels correct, 1 painted, camera (8, 6) zoom 10", w[0]);
        Assert.Equal("picture Art01 open, mode Normal, 0/5 pixels correct, 1 painted, camera (2, 6) zoom 10", w[1]);
        Assert.Equal(w[1], w[2]);
        Assert.Contains("Onboarding_Milestones label=PinchZoomUsed", log);
        Assert.Matches(@"zoom 1[1-6]", w[3]);
        Assert.DoesNotContain("StartedColoringCorrectly", log);
        Assert.DoesNotContain("[Host] error", log);
        Assert.Equal("4 4 2", GameplayData.Painted(Path.Combine(data, "Art_Art01.dat")));
    }

    [Fact]
    public void SandboxDrawingIsPaintedErasedKeptAndOpensAgain()
    {
        string data = HostProcess.NewDataDir();
        string log = HostProcess.Run(data, "click Sandbox;click AddSandboxArt;frames 30;tile 30 30;tile 31 30;click Color0;tile 31 30;click ShareNative;screen;click Back;click Back;screen");
        List<string> w = Worlds(log);
        Assert.Matches("^picture [0-9a-f-]{36} open, mode Sandbox, 1 painted, camera \\(32, 30\\) zoom 10$", w[0]);
        string id = w[0].Split(' ')[1];
        Assert.Equal("no picture open", w[1]);
        Assert.Single(HostProcess.Screens(log)[1].Split('\n'), l => l.Contains("ArtItem ["));

        Texture2D drawing = new Texture2D(2, 2, TextureFormat.RGBA32, false);
        Assert.True(drawing.LoadImage(File.ReadAllBytes(Path.Combine(data, "Sandbox_" + id + ".dat"))));
        Assert.Equal(64, drawing.width);
        Assert.Equal(new Color(43 / 255f, 43 / 255f, 43 / 255f, 1f), drawing.GetPixel(30, 30));
        Assert.Single(drawing.GetPixels(), c => c.a > 0f);
        Texture2D shared = new Texture2D(2, 2);
        Assert.True(shared.LoadImage(File.ReadAllBytes(Path.Combine(data, "share_native.png"))));
        Assert.Equal(drawing.GetPixels(), shared.GetPixels());

        log = HostProcess.Run(data, "click Sandbox;click ArtItem;frames 30;screen");
        Assert.Equal("picture " + id + " open, mode Sandbox, 1 painted, camera (32, 30) zoom 10", Worlds(log)[0]);
    }
}

public class GameplayRulesTests : EngineTest
{
    private LocalArtProgess progress;

    private LocalArtProgess Open()
    {
        StartScene(resources: GameplayData.Resources);
        Program.Wait(1f);
        Program.Execute("click ArtItem#0");
        Assert.Contains("World: picture Art01 open", Program.ScreenText());
        progress = Scene.Current.Progress.GetArt("Art01", null, false);
        return progress;
    }

    private static void Touch(int x, int y) => InputController.OnTileTouched(new IntVector2(x, y));

    private int G(int x, int y) => progress.ArtProgress[x, y].g.AsColor0_255();

    private static string Config() => string.Join(",", new ArtConfig("Art01").GetPixels().Select(p => p.X + " " + p.Y + " " + p.ColorID));

    private static int Correct() => Scene.Current.ArtTexture.GetCorrectPixels();

    [Fact]
    public void RightWrongEraseAndUndoOfEachKeepCountConfigAndSavedProgress()
    {
        Open();
        UndoController undo = StandIn.Player.AllGameObjects.Select(g => g.GetComponent<UndoController>()).First(u => u != null);
        List<int> undoLengths = new List<int>();
        undo.OnUndoStackLenghtChanged += () => undoLengths.Add(undo.Length);
        Touch(4, 4);
        Assert.Equal((1, 1, "4 4 1"), (Correct(), G(4, 4), Config()));

        Program.Execute("click Color2");
        Touch(5, 4);
        Assert.Equal((1, 2, "4 4 1"), (Correct(), G(5, 4), Config()));
        Touch(4, 4);
        Assert.Equal((0, 2, string.Empty), (Correct(), G(4, 4), Config()));
        Program.Execute("click Undo");
        Assert.Equal((1, 1, "4 4 1"), (Correct(), G(4, 4), Config()));
        Program.Execute("click Undo");
        Assert.Equal((1, 0), (Correct(), G(5, 4)));
        Assert.Equal(new[] { 1, 2, 3, 2, 1 }, undoLengths);

        Program.Execute("click Color0");
        Touch(4, 4);
        Assert.Equal((0, 0, string.Empty), (Correct(), G(4, 4), Config()));
        Program.Execute("click Undo");
        Assert.Equal((1, 1, "4 4 1"), (Correct(), G(4, 4), Config()));

        Program.Execute("click Color2");
        Touch(4, 5);
        Program.Execute("click Color0");
        Touch(4, 5);
        Assert.Equal((1, 0), (Correct(), G(4, 5)));
        Program.Execute("click Undo");
        Assert.Equal((1, 2), (Correct(), G(4, 5)));
        Program.Execute("click Undo");
        Assert.Equal((1, 0), (Correct(), G(4, 5)));

        // Outside the picture and transparent tiles neither paint nor add an undo step: the next undo takes back (4,4).
        Touch(-1, 0);
        Touch(16, 4);
        Touch(9, 9);
        Program.Execute("click Undo");
        Assert.Equal((0, 0, string.Empty), (Correct(), G(4, 4), Config()));

        Program.Execute("click Color2");
        Touch(5, 5);
        Touch(4, 5);
        LocalArtsProgressAccess reread = StandIn.Player.CreateRoot("reader").AddComponent<LocalArtsProgressAccess>();
        LocalArtProgess saved = reread.GetArt("Art01", Resources.Load<Sprite>("Arts/Art01"), false);
        Assert.Equal((1, 5, 2), (saved.CorrectPixels, saved.ColorablePixelsCount, saved.ArtProgress[4, 5].g.AsColor0_255()));
        Assert.Equal("5 5 2", Config());
    }

    [Fact]
    public void FinishingReplaysTheTimelapseUndoMeanwhileChangesNothingAndArtConfigIsKeptAcrossRestart()
    {
        Open();
        Touch(4, 4);
        Touch(5, 4);
        Touch(4, 5);
        Program.Execute("click Color2");
        Touch(5, 5);
        Touch(6, 5);
        Assert.True(progress.IsCompleted);
        Assert.Equal(0, G(4, 4));

        Program.Execute("click Undo");
        Assert.Equal(5, Correct());
        Program.Frames(30);
        Assert.Equal(new[] { 1, 1, 1, 2, 2 }, new[] { G(4, 4), G(5, 4), G(4, 5), G(5, 5), G(6, 5) });

        Open();
        Assert.True(progress.IsCompleted);
        Assert.Equal("4 4 1,5 4 1,4 5 1,5 5 2,6 5 2", Config());
        Assert.Equal("4 4 1,5 4 1,4 5 1,5 5 2,6 5 2", GameplayData.Painted(Path.Combine(DataDir, "Art_Art01.dat")));
        Assert.Contains(ArtDBHelper.GetArtForMyGallery(), a => a.ID == "Art01");
    }
}
