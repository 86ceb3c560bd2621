using System;
using System.Diagnostics;
using System.IO;

/// <summary>
/// Runs the Host as a process, as a person would: options, commands on stdin, the printed log back.
/// </summary>
public static class HostProcess
{
    public static string NewDataDir()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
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
}
