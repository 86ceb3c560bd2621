using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;

/// <summary>
/// Runs the Host as a process, as a person would: options, commands on stdin, the printed log back.
/// </summary>
public static class HostProcess
{
    public static readonly Color Red = new Color(1f, 0f, 0f, 1f);
    public static readonly Color Blue = new Color(0f, 0f, 1f, 1f);

    public static string NewDataDir()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    /// <summary>The text of GTM/container.json that a remote config value follows.</summary>
    public static string ContainerValue(string name) => "\"" + name + "\", \"type\": \"c\", \"parameter\": [{ \"type\": \"template\", \"key\": \"value\", \"value\": \"";

    /// <summary>A copy of the shipped Resources in a fresh folder; in each file whose name ends with `edited`, the pairs of `edits` (old, new text) are replaced.</summary>
    public static string CopyResources(string edited = null, params string[] edits)
    {
        string from = Path.Combine(AppContext.BaseDirectory, "Resources");
        string to = NewDataDir();
        foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
        {
            string target = Path.Combine(to, Path.GetRelativePath(from, file));
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            if (edited != null && file.EndsWith(edited))
            {
                string text = File.ReadAllText(file);
                for (int i = 0; i < edits.Length; i += 2)
                {
                    text = text.Replace(edits[i], edits[i + 1]);
                }
                File.WriteAllText(target, text);
            }
            else
            {
                File.Copy(file, target);
            }
        }
        return to;
    }

    /// <summary>Makes Arts/Art01.png of a Resources copy 16x16, transparent but for the given pixels.</summary>
    public static string Art01(string resources, params (int X, int Y, Color Colour)[] pixels)
    {
        Texture2D art = new Texture2D(16, 16);
        foreach ((int x, int y, Color colour) in pixels)
        {
            art.SetPixel(x, y, colour);
        }
        File.WriteAllBytes(Path.Combine(resources, "Arts", "Art01.png"), art.EncodeToPNG());
        return resources;
    }

    public static string Run(string dataDir, string commands, params string[] options)
    {
        ProcessStartInfo info = new ProcessStartInfo("dotnet")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            UseShellExecute = false,
            WorkingDirectory = AppContext.BaseDirectory,
        };
        info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Host.dll"));
        info.ArgumentList.Add("--data");
        info.ArgumentList.Add(dataDir);
        foreach (string option in options)
        {
            info.ArgumentList.Add(option);
        }
        using (Process host = Process.Start(info))
        {
            var output = host.StandardOutput.ReadToEndAsync();
            host.StandardInput.Write(commands.Replace(";", "\n") + "\nquit\n");
            host.StandardInput.Close();
            if (!host.WaitForExit(120000))
            {
                host.Kill(true);
            }
            return output.Result;
        }
    }

    /// <summary>The text printed by each `screen` of a log, in order.</summary>
    public static string[] Screens(string log) => log.Split("> screen\n").Skip(1).Select(s => s.Split("\n> ")[0]).ToArray();

    /// <summary>The pictures of a screen's ArtItems in order, a completed one marked *.</summary>
    public static string Items(string screen) =>
        string.Join(",", screen.Split('\n').Where(l => l.Contains("ArtItem [")).Select(l => l.Split('[')[2].Split(']')[0] + (l.Contains("\"Completed\"") ? "*" : string.Empty)));
}

/// <summary>Serves Index at /index.txt and Files by path on 127.0.0.1 (a free port); a path in FailOnce answers 503 the first time. The bodies of POSTs are kept in Posts.</summary>
public class PictureServer : IDisposable
{
    private readonly HttpListener listener = new HttpListener();
    public readonly string Url;
    public volatile string Index;
    public readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();
    public readonly HashSet<string> FailOnce = new HashSet<string>();
    public readonly List<string> Posts = new List<string>();

    public PictureServer()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
        probe.Stop();
        listener.Prefixes.Add(Url);
        listener.Start();
        Task.Run(Serve);
    }

    /// <summary>A picture of Resources/Arts as the content server holds it: RC2-CBC under the key, as README says.</summary>
    public static byte[] Encrypt(string art, byte[] k)
    {
        using (RC2 rc2 = RC2.Create())
        {
            rc2.Key = SHA256.HashData(k).AsSpan(0, 16).ToArray();
            return rc2.EncryptCbc(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Resources", "Arts", art)), MD5.HashData(k).AsSpan(0, 8).ToArray());
        }
    }

    private void Serve()
    {
        while (listener.IsListening)
        {
            try
            {
                HttpListenerContext c = listener.GetContext();
                string path = c.Request.Url.AbsolutePath;
                if (c.Request.HttpMethod == "POST")
                {
                    Posts.Add(new StreamReader(c.Request.InputStream).ReadToEnd());
                }
                byte[] body = path == "/index.txt" ? Encoding.UTF8.GetBytes(Index) : Files.GetValueOrDefault(path);
                lock (FailOnce)
                {
                    c.Response.StatusCode = FailOnce.Remove(path) ? 503 : body == null ? 404 : 200;
                }
                if (c.Response.StatusCode == 200)
                {
                    c.Response.OutputStream.Write(body, 0, body.Length);
                }
                c.Response.Close();
            }
            catch (Exception)
            {
            }
        }
    }

    public void Dispose() => listener.Close();
}
