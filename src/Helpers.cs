using UnityEngine;

public static class Helpers
{
    /// <summary>
    /// The same answer for an id on every run: a stable hash (FNV-1a, 32 bit) of the id, mixed so that similar
    /// ids spread over [0,1), is compared with the ratio, so about that share shows; ratio 1 shows all and 0 none.
    /// </summary>
    public static bool IsPictureVisible(string id, float freeContentRatio)
    {
        uint hash = 2166136261;
        foreach (char c in id ?? string.Empty)
        {
            hash = unchecked((hash ^ c) * 16777619);
        }
        hash = unchecked((hash ^ (hash >> 16)) * 0x7feb352d);
        hash = unchecked((hash ^ (hash >> 15)) * 0x846ca68b);
        hash ^= hash >> 16;
        return hash / 4294967296.0 < freeContentRatio;
    }

    public static Color GetFadedColor(Color color, float zoom1, float alpha1, float zoom2, float alpha2, float zoom)
    {
        return CommonMethods.GetColorWithAlpha(color, GetFadeFactor(zoom1, alpha1, zoom2, alpha2, zoom));
    }

    /// <summary>
    /// alpha1 at zoom1, alpha2 at zoom2, linear between them and held beyond them.
    /// </summary>
    public static float GetFadeFactor(float zoom1, float alpha1, float zoom2, float alpha2, float zoom)
    {
        if (zoom1 == zoom2)
        {
            return zoom < zoom1 ? alpha1 : alpha2;
        }
        return Mathf.Lerp(alpha1, alpha2, (zoom - zoom1) / (zoom2 - zoom1));
    }
}
