using System.Collections.Generic;

public class ArtConfig
{
    private readonly string artID;
    private readonly List<PixelData> pixels = new List<PixelData>();

    public ArtConfig(string artID)
    {
        this.artID = artID;
    }

    public bool IsEmpty()
    {
        return pixels.Count == 0;
    }

    public List<PixelData> GetPixels()
    {
        return pixels;
    }

    public class PixelData
    {
        public int X;
        public int Y;
        public int ColorID;
    }
}
