// Stand-in helper for the Stan's Assets share calls: the shared picture goes to a PNG file in persistentDataPath.
using System;
using System.IO;
using UnityEngine;

internal static class SharedPicture
{
    public static string Write(string channel, Texture2D texture)
    {
        string path = Path.Combine(Application.persistentDataPath, "share_" + channel + ".png");
        File.WriteAllBytes(path, texture.EncodeToPNG());
        Console.WriteLine("[Share] " + channel + " " + path);
        return path;
    }
}
