using UnityEngine;

/// <summary>
/// The main menu: the category tabs and the picture list. The list is set up before the tabs, since
/// the tabs' setup selects the default category and shows it in the list.
/// </summary>
public class UIMain : MonoBehaviour
{
    [SerializeField] private UIArtSelection artSelection;
    [SerializeField] private UICategories categories;

    private void Start()
    {
        artSelection.Setup(this);
        categories.Setup(this);
    }

    public void RefreshCategories()
    {
        categories.Refresh();
    }

    public void ShowCategory(ArtCategory category)
    {
        artSelection.ShowCategory(category);
    }

    public void LoadArt(IArtInfo artInfo, GameMode gameMode)
    {
        GameDirector.Instance.OpenArt(artInfo, gameMode);
    }
}
