using System;
using System.IO;
using System.Text;
using StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

[CollectionDefinition("Engine", DisableParallelization = true)]
public class EngineCollection
{
}

/// <summary>
/// Fresh engine and an empty temp DataPath for each test; the AES key set.
/// </summary>
[Collection("Engine")]
public abstract class EngineTest : IDisposable
{
    protected readonly string DataDir = HostProcess.NewDataDir();

    protected EngineTest()
    {
        Player.Reset();
        Player.DataPath = DataDir;
        AESKeyProvider.Key = Encoding.UTF8.GetBytes("test key");
    }

    /// <summary>Builds the Host's scene on DataDir and runs its start frames.</summary>
    protected BuiltScene StartScene(string contentUrl = "", string resources = null)
    {
        BuiltScene scene = Scene.Build(new HostOptions { DataPath = DataDir, ContentUrl = contentUrl, ResourcesPath = resources });
        scene.Activate();
        Program.Frames(Program.StartFrames);
        return scene;
    }

    /// <summary>What the action prints to the console.</summary>
    protected static string Capture(Action action)
    {
        TextWriter old = Console.Out;
        StringWriter writer = new StringWriter();
        Console.SetOut(writer);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(old);
        }
        return writer.ToString();
    }

    public void Dispose()
    {
        Scene.Unload();
        Directory.Delete(DataDir, true);
    }
}
