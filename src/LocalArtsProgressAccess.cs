/*
 * Saves per-artwork progress textures as PNG bytes under Application.persistentDataPath and loads
 * them back, caching one LocalArtProgess per file path. GetArt returns the cached object if there
 * is one. Otherwise it decodes the saved file, or builds fresh progress from the original sprite
 * when the file is missing or fails to decode. Fresh progress marks each opaque pixel colorable in
 * blue and puts its palette index in red, with green left at zero. SaveArt writes the given
 * progress and leaves the cache untouched.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Local art palyer progress accesor - keeps track of aswell as loads and saves progress to device
/// </summary>
public class LocalArtsProgressAccess : MonoBehaviour
{
    public bool WasArtColoringStarted(string id, bool isSandbox)
    {
        // This checks only for a saved file, so progress that is cached but unsaved doesn't count.
        return File.Exists(GetDataPath(id, isSandbox));
    }

    public LocalArtProgess GetArt(string id, Sprite original, bool isSandbox)
    {
        string dataPath = GetDataPath(id, isSandbox);
        // The cache is keyed by full path, so sandbox and regular art with the same id are kept
        // separate.
        if (!arts.ContainsKey(dataPath))
        {
            if (File.Exists(dataPath))
            {
                var imageTexture = new Texture2D(original.texture.width, original.texture.width, TextureFormat.RGBA32, false);
                imageTexture.filterMode = FilterMode.Point;
                // If decoding fails, fresh progress is built and the unreadable file stays on disk
                // until the next save.
                var decodingResult = imageTexture.LoadImage(File.ReadAllBytes(dataPath));
                if (decodingResult)
                {
                    var progress = new CustomTexture2D(imageTexture);
                    arts[dataPath] = new LocalArtProgess(original, progress);
                }
                else
                {
                    var progress = CreateNewProgressArt(original);
                    arts[dataPath] = new LocalArtProgess(original, progress);
                }
            }
            else
            {
                var progress = CreateNewProgressArt(original);
                arts[dataPath] = new LocalArtProgess(original, progress);
            }
        }
        return arts[dataPath];
    }

    public void SaveArt(string artID, LocalArtProgess progress, bool isSandbox)
    {
        File.WriteAllBytes(GetDataPath(artID, isSandbox), progress.ArtProgress.AsTexture2D().EncodeToPNG());
    }

    private string GetDataPath(string artID, bool isSandbox)
    {
        // For example, id "42" in sandbox gives persistentDataPath + "/Sandbox_42.dat", which
        // holds PNG bytes.
        return Application.persistentDataPath + string.Format("/{0}_{1}.dat", isSandbox ? "Sandbox" : "Art", artID);
    }

    private CustomTexture2D CreateNewProgressArt(Sprite originalSprite)
    {
        var colors = ColorPalette.GetColorsPalleteFor(originalSprite.texture);

        var original = new CustomTexture2D(originalSprite.texture);

        var imageTexture = new Texture2D(original.Width, original.Height, TextureFormat.RGBA32, false);
        imageTexture.filterMode = FilterMode.Point;

        var progress = new CustomTexture2D(imageTexture);

        for (int i = 0; i < progress.Height; i++)
        {
            for (int j = 0; j < progress.Width; j++)
            {
                // Transparent source pixels stay fully clear and are neither colorable nor
                // counted.
                if (original[j, i].a == 0)
                {
                    progress[j, i] = new Color(0f, 0f, 0f, 0f);
                    continue;
                }

                progress[j, i] = new Color(0f, 0f, 0f, 1f);
                //a is always 255
                int bytes = progress[j, i].b.AsColor0_255();
                bytes = bytes.SetBit(128, true);
                progress.SetChannelValue(j, i, bytes, "B");

                // IndexOf compares Color values for equality against the palette built from the
                // same texture.
                int colorPaletteIndex = colors.IndexOf(original[j, i]);
                //since only byte color depth is supported - this idndex will fit
                progress.SetChannelValue(j, i, colorPaletteIndex, "R");
            }
        }

        progress.Apply();

        return progress;
    }

    /// <summary>
    /// Entries are never removed, so each artwork stays cached for the life of this component.
    /// </summary>
    private Dictionary<string, LocalArtProgess> arts = new Dictionary<string, LocalArtProgess>();
}
