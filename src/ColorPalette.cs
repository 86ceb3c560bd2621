/*
 * Holds the active list of colors, where a color's ID is its index in the list, and announces
 * palette changes and selections through static actions. A palette can be taken from a supplied
 * list or set to the fixed sandbox set. Static helpers extract a palette from a texture's distinct
 * opaque pixels and pack it into a point-filtered texture. Index 0 is the eraser, so it lines up
 * with EMPTY_COLOR_ID.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ColorPalette
{
	public const int EMPTY_COLOR_ID = 0;

	/// <summary>
	/// The empty lambdas let the actions be invoked without null checks even when nobody is
	/// subscribed.
	/// </summary>
	public static Action<Color, bool> OnColorSelected = (a, b) => { };
    public static Action<ColorPalette> OnPaletteChanged = (a) => { };

	int selectedColorID;
    public int SelectedColorID { get { return selectedColorID; } }
    /// <summary>
    /// Near-white with 0.95 alpha, which is the same value GetColorsPalleteFor puts at index 0, so
    /// the eraser matches that entry.
    /// </summary>
    public Color EraserColor = new Color(1f, 1f, 1f, 0.95f);
	List<Color> palette = new List<Color>();
    List<Color> sandboxPalette;

    public void SetPalete(List<Color> colorsList)
    {
        EraserColor = new Color(1f, 1f, 1f, 0.95f);
        // The list is stored by reference, so later changes the caller makes to it also change
        // this palette.
        this.palette = colorsList;

        OnPaletteChanged(this);
    }

    public void SetSandboxPalette()
    {
        // In the sandbox the eraser is fully transparent and is still placed at index 0.
        EraserColor = Color.clear;
        Debug.Log("SetSandboxPalette");
        this.palette = new List<Color>();

        palette.Add(EraserColor);
        palette.Add(new Color(43 / 255f, 43 / 255f, 43 / 255f));
        palette.Add(new Color(52 / 255f, 73 / 255f, 94 / 255f));
        palette.Add(new Color(80 / 255f, 101 / 255f, 161 / 255f));
        palette.Add(new Color(52 / 255f, 152 / 255f, 219 / 255f));
        palette.Add(new Color(184 / 255f, 201 / 255f, 241 / 255f));
        palette.Add(new Color(236 / 255f, 240 / 255f, 241 / 255f));
        palette.Add(new Color(149 / 255f, 165 / 255f, 166 / 255f));
        palette.Add(new Color(240 / 255f, 222 / 255f, 180 / 255f));
        palette.Add(new Color(255 / 255f, 205 / 255f, 2 / 255f));
        palette.Add(new Color(230 / 255f, 126 / 255f, 34 / 255f));
        palette.Add(new Color(239 / 255f, 113 / 255f, 122 / 255f));
        palette.Add(new Color(231 / 255f, 76 / 255f, 60 / 255f));
        palette.Add(new Color(121 / 255f, 48 / 255f, 42 / 255f));
        palette.Add(new Color(94 / 255f, 69 / 255f, 52 / 255f));
        palette.Add(new Color(163 / 255f, 134 / 255f, 113 / 255f));
        palette.Add(new Color(244 / 255f, 124 / 255f, 195 / 255f));
        palette.Add(new Color(155 / 255f, 89 / 255f, 182 / 255f));
        palette.Add(new Color(116 / 255f, 94 / 255f, 197 / 255f));
        palette.Add(new Color(94 / 255f, 52 / 255f, 94 / 255f));
        palette.Add(new Color(52 / 255f, 95 / 255f, 65 / 255f));
        palette.Add(new Color(46 / 255f, 204 / 255f, 113 / 255f));
        palette.Add(new Color(165 / 255f, 198 / 255f, 59 / 255f));
        palette.Add(new Color(26 / 255f, 188 / 255f, 156 / 255f));
        palette.Add(new Color(58 / 255f, 111 / 255f, 129 / 255f));

        OnPaletteChanged(this);
    }

    public void SelectColor(Color color)
    {
        if (palette.Contains(color))
        {
            this.selectedColorID = palette.IndexOf(color);
            // The second argument is true when the chosen color is the eraser.
            OnColorSelected(palette[selectedColorID], palette[selectedColorID] == EraserColor);
        }
        else
        {
            Debug.LogError("Trying to select color which is not in the palette!");
        }
    }

    public List<Color> GetPalette()
    {
        return palette;
    }

    public Color GetColorForColorID(int colorID)
    {
        // Only the upper bound is checked. An ID at or above the count logs an error and returns
        // clear, while a negative ID reaches the indexer and throws.
        if(colorID < palette.Count)
        {
            return palette[colorID];
        }
        Debug.LogError("Did not find color for given colorID:  " + colorID);
        return Color.clear;
    }

    public int GetIDForColor(Color color)
    {
        // Returns -1 for a color not in the palette.
        return palette.IndexOf(color);
    }

	public static List<Color> GetColorsPalleteFor(Texture2D art)
	{
		int artW = art.width;
		int artH = art.height;

        
		List<Color> colorsPalette = new List<Color>();
        colorsPalette.Add(new Color(1f, 1f, 1f, 0.95f));
		Color pixelColor = Color.clear;
		int colorsCount = 0;
		for (int x = 0; x < artW; x++)
		{
			for (int y = 0; y < artH; y++)
			{
				pixelColor = art.GetPixel(x, y);
				// Fully transparent pixels are skipped, so they never get a palette entry.
				if (pixelColor.a == 0)
				{
					continue;
				}
				if (!colorsPalette.Contains(pixelColor))
				{
					// The check comes before the add, so 32 distinct colors are accepted. On the
					// 33rd the method logs and returns the 33-entry list (32 colors plus the
					// eraser) right away.
					if (colorsCount > 31)
					{
						Debug.LogError("THIS IMAGE'S COLOR COUNT IS TOO DAMN HIGH! " + art.name);
                        return colorsPalette;
					}
					colorsPalette.Add(pixelColor);
					colorsCount++;
				}
			}
		}

        return colorsPalette;
	}

	public static Texture2D GetPaletteTexture(List<Color> colors)
	{
        Texture2D paletteTexture = CommonMethods.GenerateTextureFromPixles(colors, 6, 6);
        // Point filtering makes each sampled texel return its exact color, without blending into
        // neighbouring entries.
        paletteTexture.filterMode = FilterMode.Point;
        return paletteTexture;
	}

    public static Texture2D GetPaletteTexture(Texture2D texture)
    {
        return GetPaletteTexture(GetColorsPalleteFor(texture));
    }

}
