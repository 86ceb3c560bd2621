using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// The ordered record of a picture's correctly coloured pixels, kept as "x y colorID" lines in
/// "art_{id}_pixels" so that ArtDBHelper.GetArtForMyGallery reads the id with Split('_')[1].
/// </summary>
public class ArtConfig
{
    private readonly string path;
    private readonly List<PixelData> pixels = new List<PixelData>();

    public ArtConfig(string artID)
    {
        path = Path.Combine(Application.persistentDataPath, "art_" + artID + "_pixels");
        if (!File.Exists(path))
        {
            return;
        }
        foreach (string line in File.ReadAllLines(path))
        {
            string[] parts = line.Split(' ');
            if (parts.Length == 3)
            {
                pixels.Add(new PixelData { X = int.Parse(parts[0]), Y = int.Parse(parts[1]), ColorID = int.Parse(parts[2]) });
            }
        }
    }

    public bool IsEmpty()
    {
        return pixels.Count == 0;
    }

    public List<PixelData> GetPixels()
    {
        return pixels;
    }

    public void Add(int x, int y, int colorID)
    {
        pixels.RemoveAll(p => p.X == x && p.Y == y);
        pixels.Add(new PixelData { X = x, Y = y, ColorID = colorID });
        Save();
    }

    public void Remove(int x, int y)
    {
        if (pixels.RemoveAll(p => p.X == x && p.Y == y) > 0)
        {
            Save();
        }
    }

    private void Save()
    {
        File.WriteAllLines(path, pixels.Select(p => p.X + " " + p.Y + " " + p.ColorID));
    }

    public class PixelData
    {
        public int X;
        public int Y;
        public int ColorID;
    }
}
