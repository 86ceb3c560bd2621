/*
 * Holds one artwork's progress texture, counts derived from it, and the palette of the original
 * sprite. Both constructors scan the progress texture once. A pixel is colorable when its blue
 * channel, read as 0–255, passes GetBit(128). It counts as correct when its red and green values
 * match. After that, the correct count changes only through AddCorrectPixels and
 * RemoveCorrectPixels. The palette list and texture come from ColorPalette for the original
 * sprite's texture.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Local currently loaded and in-game art progress, encapsulatingprogress sprite and infor about progress
/// </summary>
public class LocalArtProgess
{
    public CustomTexture2D ArtProgress { get; private set; }
    public Sprite ArtSprite { get; private set; }

    public List<Color> ColorsPaletteList { get; private set; }
    public Texture2D ColorsPaletteTexture { get; private set; }

    /// <summary>
    /// This is also true for art with no colorable pixels, since 0 &gt;= 0.
    /// </summary>
    public bool IsCompleted { get { return CorrectPixels >= ColorablePixelsCount; } }
    public int ColorablePixelsCount { get; private set; }
    public int CorrectPixels { get; private set; }

    public LocalArtProgess(Sprite art)
    {
        ArtSprite = art;
        // This constructor uses the sprite's own texture as the progress texture.
        ArtProgress = new CustomTexture2D(art.texture);

        RefreshArtStatistics();
        CreateColorsPalette();
    }

    public LocalArtProgess(Sprite art, CustomTexture2D progress)
    {
        ArtSprite = art;
        ArtProgress = progress;

        RefreshArtStatistics();
        CreateColorsPalette();
    }

    public void AddCorrectPixels(int count)
    {
        CorrectPixels += count;
    }

    public void RemoveCorrectPixels(int count)
    {
        // There is no lower bound here, so the count can fall below zero.
        CorrectPixels -= count;
    }

    private void RefreshArtStatistics()
    {
        ColorablePixelsCount = 0;
        CorrectPixels = 0;

        for (int i = 0; i < ArtProgress.Height; i++)
        {
            for (int j = 0; j < ArtProgress.Width; j++)
            {
                //get colorable status from the blue channel
                int blueChannelValue = ArtProgress[j, i].b.AsColor0_255();
                bool isColorable = blueChannelValue.GetBit(128);
                if (isColorable)
                {
                    ColorablePixelsCount++;
                    // Red and green are compared as 0–255 integers. Progress created by
                    // LocalArtsProgressAccess stores the palette index in red.
                    bool contains = ArtProgress[j, i].r.AsColor0_255() == ArtProgress[j, i].g.AsColor0_255();
                    if (contains)
                    {
                        CorrectPixels++;
                    }
                }
            }
        }
    }

    private void CreateColorsPalette()
    {
        ColorsPaletteList = ColorPalette.GetColorsPalleteFor(ArtSprite.texture);
        ColorsPaletteTexture = ColorPalette.GetPaletteTexture(ColorsPaletteList);
    }
}
