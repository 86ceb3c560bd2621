using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Palette of the open picture or of the sandbox. Colour IDs are list indices, and both palettes
/// built here put the eraser at index 0, matching EMPTY_COLOR_ID.
/// </summary>
public class ColorPalette
{
	public const int EMPTY_COLOR_ID = 0;

	public static Action<Color, bool> OnColorSelected = (a, b) => { };
    public static Action<ColorPalette> OnPaletteChanged = (a) => { };

	int selectedColorID;
    public int SelectedColorID { get { return selectedColorID; } }
    /// <summary>
    /// Alpha 0.95 keeps the eraser from equalling an opaque white picture colour in Contains and
    /// IndexOf.
    /// </summary>
    public Color EraserColor = new Color(1f, 1f, 1f, 0.95f);
	List<Color> palette = new List<Color>();
    List<Color> sandboxPalette;

    public void SetPalete(List<Color> colorsList)
    {
        EraserColor = new Color(1f, 1f, 1f, 0.95f);
        this.palette = colorsList;

        OnPaletteChanged(this);
    }

    public void SetSandboxPalette()
    {
        // The sandbox eraser is fully transparent and sits at index 0, followed by 24 fixed
        // colours.
        EraserColor = Color.clear;
        Debug.Log("SetSandboxPalette");
        this.palette = new List<Color>();

        palette.Add(EraserColor);
        palette.Add(new Color(43 / 255f, (float)43 / 255f, (float)43 / 255f));
        palette.Add(new Color((float)52 / 255f, (float)73 / 255f, (float)94 / 255f));
        palette.Add(new Color((float)80 / 255f, (float)101 / 255f, (float)161 / 255f));
        palette.Add(new Color((float)52 / 255f, (float)152 / 255f, (float)219 / 255f));
        palette.Add(new Color((float)184 / 255f, (float)201 / 255f, 241 / 255f));
        palette.Add(new Color((float)236 / 255f, (float)240 / 255f, (float)241 / 255f));
        palette.Add(new Color((float)149 / 255f, (float)165 / 255f, (float)166 / 255f));
        palette.Add(new Color((float)240 / 255f, (float)222 / 255f, (float)180 / 255f));
        palette.Add(new Color((float)255 / 255f, (float)205 / 255f, (float)2 / 255f));
        palette.Add(new Color((float)230 / 255f, (float)126 / 255f, (float)34 / 255f));
        palette.Add(new Color((float)239 / 255f, (float)113 / 255f, (float)122 / 255f));
        palette.Add(new Color((float)231 / 255f, (float)76 / 255f, (float)60 / 255f));
        palette.Add(new Color((float)121 / 255f, (float)48 / 255f, (float)42 / 255f));
        palette.Add(new Color((float)94 / 255f, (float)69 / 255f, (float)52 / 255f));
        palette.Add(new Color((float)163 / 255f, (float)134 / 255f, (float)113 / 255f));
        palette.Add(new Color((float)244 / 255f, (float)124 / 255f, (float)195 / 255f));
        palette.Add(new Color((float)155 / 255f, (float)89 / 255f, (float)182 / 255f));
        palette.Add(new Color((float)116 / 255f, (float)94 / 255f, (float)197 / 255f));
        palette.Add(new Color((float)94 / 255f, (float)52 / 255f, (float)94 / 255f));
        palette.Add(new Color((float)52 / 255f, (float)95 / 255f, (float)65 / 255f));
        palette.Add(new Color((float)46 / 255f, (float)204 / 255f, (float)113 / 255f));
        palette.Add(new Color((float)165 / 255f, (float)198 / 255f, (float)59 / 255f));
        palette.Add(new Color((float)26 / 255f, (float)188 / 255f, (float)156 / 255f));
        palette.Add(new Color((float)58 / 255f, (float)111 / 255f, (float)129 / 255f));

        OnPaletteChanged(this);
    }

    /// <summary>
    /// Selection is by value. A colour not in the palette is logged and the selection stays
    /// unchanged.
    /// </summary>
    public void SelectColor(Color color)
    {
        if (palette.Contains(color))
        {
            this.selectedColorID = palette.IndexOf(color);
            // The second argument tells listeners whether the eraser was picked.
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
        // IDs at or past the end log an error and return Color.clear.
        if(colorID < palette.Count)
        {
            return palette[colorID];
        }
        Debug.LogError("Did not find color for given colorID:  " + colorID);
        return Color.clear;
    }

    public int GetIDForColor(Color color)
    {
        return palette.IndexOf(color);
    }

	/// <summary>
	/// Scans column by column and skips fully transparent pixels. Index 0 is the eraser colour, so
	/// picture colours start at ID 1.
	/// </summary>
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
				if (pixelColor.a == 0)
				{
					continue;
				}
				if (!colorsPalette.Contains(pixelColor))
				{
					// Holds at most 32 picture colours plus the eraser. The 33rd distinct colour
					// stops the scan and the list is returned as it stands.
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
        // Point filtering makes a sampled texel return its exact colour rather than a blend with
        // its neighbours.
        paletteTexture.filterMode = FilterMode.Point;
        return paletteTexture;
	}

    public static Texture2D GetPaletteTexture(Texture2D texture)
    {
        return GetPaletteTexture(GetColorsPalleteFor(texture));
    }

}
