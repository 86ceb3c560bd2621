using UnityEngine;

public class UIMain : MonoBehaviour
{
    public void RefreshCategories()
    {
    }

    public void ShowCategory(ArtCategory category)
    {
    }

    public void LoadArt(IArtInfo artInfo, GameMode gameMode)
    {
    }
}
