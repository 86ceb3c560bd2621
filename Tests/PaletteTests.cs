using UnityEngine;
using Xunit;

public class PaletteTests
{
    private static Color Shade(int i) => new Color(i / 255f, 0f, 0f, 1f);

    [Fact]
    public void PaletteIsEraserThenColumnOrderColoursCappedAt32()
    {
        Texture2D art = new Texture2D(6, 6, TextureFormat.RGBA32, false);
        for (int i = 0; i < 36; i++)
        {
            art.SetPixel(i / 6, i % 6, i == 1 ? new Color(0.5f, 0.5f, 0.5f, 0f) : i == 2 ? Shade(0) : Shade(i));
        }

        var palette = ColorPalette.GetColorsPalleteFor(art);

        Assert.Equal(33, palette.Count);
        Assert.Equal(new Color(1f, 1f, 1f, 0.95f), palette[0]);
        Assert.Equal(Shade(0), palette[1]);
        for (int k = 2; k < 33; k++)
        {
            Assert.Equal(Shade(k + 1), palette[k]);
        }
    }
}
