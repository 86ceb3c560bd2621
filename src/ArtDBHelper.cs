/*
 * Static queries over ArtDB, including the free-content filter that ArtDB.AllAvailableArts itself
 * calls. Gallery arts are found through "art_" files in persistent data, and sandbox arts are
 * loaded from "Sandbox_" image files. Other methods order categories and step through them. The
 * gallery cache is a static dictionary that lives across calls and only grows. Each query that
 * reads AllAvailableArts rebuilds and refilters the whole list.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public class ArtDBHelper : MonoBehaviour
{
    /// <summary>
    /// Keyed by art ID; entries are added and never removed, so later calls skip IDs already cached
    /// and keep arts found earlier.
    /// </summary>
    private static Dictionary<string, IArtInfo> galleryArtInfos;

    public static List<IArtInfo> GetArtForCategory(ArtCategory category)
    {
        return DBs.ArtDB.AllAvailableArts.Where(x => x.Categories.Contains(category)).ToList();
    }

    public static List<IArtInfo> GetArtForMyGallery()
    {
        if (galleryArtInfos == null)
        {
            galleryArtInfos = new Dictionary<string, IArtInfo>();
        }

        DirectoryInfo dir = new DirectoryInfo(Application.persistentDataPath);
        if (dir == null)
        {
            return null;
        }

        List<IArtInfo> artInfos = DBs.ArtDB.AllAvailableArts;

        foreach (FileInfo file in dir.GetFiles())
        {
            if (file.Name.StartsWith("art_"))
            {
                // The ID is the text between the first and second underscore, e.g. "art_abc_x"
                // gives "abc"; no extension is stripped here.
                string artID = file.Name.Split('_')[1];

                // Skips empty IDs, IDs already cached, and IDs that no longer appear in the
                // filtered list of available arts.
                if (artID == null || artID == string.Empty || galleryArtInfos.ContainsKey(artID) || !IsArtAvailable(artID))
                {
                    continue;
                }

                IArtInfo artInfo = artInfos
                    .Where(x => x.ID == artID)
                    .First();

                if (artInfo == null) continue;

                // Only arts whose saved ArtConfig is not empty are added to the gallery.
                ArtConfig artConfig = new ArtConfig(artID);
                if (!artConfig.IsEmpty())
                {
                    galleryArtInfos.Add(artID, artInfo);
                }
            }
        }

        List<IArtInfo> galleryArts = new List<IArtInfo>();

        // Saved order is a semicolon-separated ID list.
        string artsOrder = DeviceData.ArtsOrderInMyPictures;
        if (!string.IsNullOrEmpty(artsOrder))
        {
            string[] split = artsOrder.Split(';');
            List<string> loadedArts = galleryArtInfos.Keys.ToList();

            // Walked from the end, so the last listed ID comes first: "a;b;c" with all three
            // cached gives c, b, a; IDs not cached are skipped.
            for (int i = split.Length - 1; i >= 0; i--)
            {
                string artID = split[i];
                if (loadedArts.Contains(artID))
                {
                    galleryArts.Add(galleryArtInfos[artID]);
                }
            }
        }

        // Cached arts not named in the saved order are appended after it, in dictionary
        // enumeration order.
        foreach (KeyValuePair<string, IArtInfo> item in galleryArtInfos)
        {
            if (!galleryArts.Contains(item.Value))
            {
                galleryArts.Add(item.Value);
            }
        }

        return galleryArts;
    }

    /// <summary>
    /// Builds a blank 64x64 sandbox art with a fresh GUID as its ID; 64 pixels per unit makes the
    /// sprite one unit wide.
    /// </summary>
    public static IArtInfo GetNewSandboxArt()
    {
        int artWidth = 64;
        int artHeight = 64;

        Sprite newSandboxSprite = Sprite.Create(new Texture2D(artWidth, artHeight), new Rect(0, 0, artWidth, artHeight), Vector2.zero, artWidth);

        Color clearColor = Color.clear;
        Color[] pixels = newSandboxSprite.texture.GetPixels();

        // Every pixel is set to transparent before Apply uploads the change.
        for (int i = 0; i < pixels.Length; i++)
        {
            pixels[i] = clearColor;
        }

        newSandboxSprite.texture.SetPixels(pixels);
        newSandboxSprite.texture.Apply();

        List<ArtCategory> categories = new List<ArtCategory>();
        categories.Add(ArtCategory.Sandbox);

        ArtInfo newSandboxArt = new ArtInfo(string.Empty, newSandboxSprite, categories, isSandbox: true);
        newSandboxArt.GenerateGUID();

        return newSandboxArt;
    }

    /// <summary>
    /// Reloads each sandbox image from disk into a new texture on every call; one art per distinct
    /// ID.
    /// </summary>
    public static List<IArtInfo> GetArtForSandbox()
    {
        Dictionary<string, IArtInfo> artList = new Dictionary<string, IArtInfo>();

        DirectoryInfo dir = new DirectoryInfo(Application.persistentDataPath);
        if (dir == null)
        {
            return null;
        }

        List<IArtInfo> artInfos = DBs.ArtDB.AllAvailableArts;

        foreach (FileInfo file in dir.GetFiles())
        {
            if (file.Name.StartsWith("Sandbox_"))
            {
                // Takes the text after the first underscore up to its first dot, e.g.
                // "Sandbox_abc.png" gives "abc".
                string artID = file.Name.Split('_')[1].Split('.')[0];

                if (artID != null && artID != string.Empty)
                {
                    if (!artList.ContainsKey(artID))
                    {
                        byte[] dataBytes = File.ReadAllBytes(file.FullName);
                        // LoadImage resizes the texture to the image's own size, so the sprite
                        // rect below uses the loaded width and height.
                        Texture2D texture = new Texture2D(64, 64, TextureFormat.RGBA32, false);
                        texture.LoadImage(dataBytes);

                        // Point filtering keeps pixel edges sharp when scaled up.
                        texture.filterMode = FilterMode.Point;
                        Sprite sprite = Sprite.Create(texture,
                            new Rect(0, 0, texture.width, texture.height),
                            new Vector2(0, 0), 64);

                        List<ArtCategory> categories = new List<ArtCategory>();
                        categories.Add(ArtCategory.Sandbox);

                        IArtInfo artInfo = new ArtInfo(artID, sprite, categories, isSandbox: true);

                        artList.Add(artID, artInfo);
                    }
                }
            }
        }

        return artList.Values.ToList();
    }

    /// <summary>
    /// True when any art in the filtered list has this ID, so hidden non-premium arts count as
    /// unavailable.
    /// </summary>
    public static bool IsArtAvailable(string artID)
    {
        List<IArtInfo> artForCategory = DBs.ArtDB.AllAvailableArts
            .Where(artInfo => artInfo.ID == artID)
            .ToList();

        return artForCategory != null && artForCategory.Count > 0;
    }

    /// <summary>
    /// Every value of the ArtCategory enum, whether or not any art uses it.
    /// </summary>
    public static List<ArtCategory> GetAllCategories()
    {
        return System.Enum.GetValues(typeof(ArtCategory)).Cast<ArtCategory>().ToList();
    }

    /// <summary>
    /// Categories carried by at least one visible art, in first-seen order, without duplicates.
    /// </summary>
    public static List<ArtCategory> GetNotEmptyCategories()
    {
        List<ArtCategory> categories = new List<ArtCategory>();

        foreach (IArtInfo info in DBs.ArtDB.AllAvailableArts)
        {
            for (int j = 0; j < info.Categories.Count; j++)
            {
                if (!categories.Contains(info.Categories[j]))
                {
                    categories.Add(info.Categories[j]);
                }
            }
        }

        return categories;
    }

    /// <summary>
    /// Puts categories in CategoryOrder first, then the rest in their input order, e.g. order
    /// [A,B,C] and input [C,X,A] give [A,C,X]. The caller's list is changed: matched entries are
    /// removed from it.
    /// </summary>
    public static List<ArtCategory> OrderCategoryList(List<ArtCategory> categories)
    {
        List<ArtCategory> orderedCategories = new List<ArtCategory>();
        List<ArtCategory> categoryOrder = DBs.ArtDB.CategoryOrder;

        foreach (ArtCategory category in categoryOrder)
        {
            if (categories.Contains(category))
            {
                orderedCategories.Add(category);
                categories.Remove(category);
            }
        }

        foreach (ArtCategory category in categories)
        {
            orderedCategories.Add(category);
        }

        return orderedCategories;
    }

    public static ArtCategory GetDefaultCategory()
    {
        // The second entry of CategoryOrder, so the order needs at least two entries.
        return DBs.ArtDB.CategoryOrder[1];
    }

    /// <summary>
    /// With order [A,B,C], the category before A is C when allowRepeat is set and A otherwise. A
    /// category missing from the order gives IndexOf -1, so the result is the last entry with
    /// allowRepeat and the first without.
    /// </summary>
    public static ArtCategory GetPreviousCategory(ArtCategory category, bool allowRepeat)
    {
        int index = DBs.ArtDB.CategoryOrder.IndexOf(category);
        index--;

        if (allowRepeat && index < 0)
        {
            index = DBs.ArtDB.CategoryOrder.Count - 1;
        }

        return DBs.ArtDB.CategoryOrder[Mathf.Clamp(index, 0, DBs.ArtDB.CategoryOrder.Count)];
    }

    /// <summary>
    /// With order [A,B,C], the category after C is A when allowRepeat is set and C otherwise, held
    /// there by the clamp. A category missing from the order gives index 0, the first entry.
    /// </summary>
    public static ArtCategory GetNextCategory(ArtCategory category, bool allowRepeat)
    {
        int index = DBs.ArtDB.CategoryOrder.IndexOf(category);
        index++;

        if (allowRepeat && index >= DBs.ArtDB.CategoryOrder.Count)
        {
            index = 0;
        }

        return DBs.ArtDB.CategoryOrder[Mathf.Clamp(index, 0, DBs.ArtDB.CategoryOrder.Count - 1)];
    }

    /// <summary>
    /// Position in CategoryOrder, or -1 when the category is not listed.
    /// </summary>
    public static int GetOrderForCategory(ArtCategory category)
    {
        return DBs.ArtDB.CategoryOrder.IndexOf(category);
    }

    /// <summary>
    /// First CategoryInfo for the category, or null when none matches.
    /// </summary>
    public static CategoryInfo GetCategoryInfo(ArtCategory category)
    {
        return DBs.ArtDB.Categories
            .Where(c => c.Category == category)
            .FirstOrDefault();
    }

    /// <summary>
    /// Premium arts are always kept; others are kept when Helpers.IsPictureVisible passes for their
    /// ID and the free-content ratio. Input order is kept, and null input gives null.
    /// </summary>
    public static List<IArtInfo> GetArtsFilteredByFreeContentRatio(List<IArtInfo> infos)
    {
        if (infos != null)
        {
            List<IArtInfo> filteredInfos = new List<IArtInfo>();

            foreach (IArtInfo info in infos)
            {
                bool visible = info.IsPremium || Helpers.IsPictureVisible(info.ID, ExpData.FreeContentRatio);

                if (visible)
                {
                    filteredInfos.Add(info);
                }
            }
            return filteredInfos;
        }

        return null;
    }
}
