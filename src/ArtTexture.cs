using System;
using UnityEngine;

public class ArtTexture : MonoBehaviour
{
    public static Action<IntVector2, Color> OnPixelCompleted = (a, b) => { };
    public static Action OnArtCompleted = () => { };
    public static Action<string> OnArtSaveProgressChanged = (a) => { };

    public int GetCorrectPixels()
    {
        return 0;
    }

    public int GetAllPixels()
    {
        return 0;
    }

    public bool IsTileEmpty(IntVector2 tile)
    {
        return false;
    }

    public bool IsTileCorrect(IntVector2 tile)
    {
        return false;
    }
}
