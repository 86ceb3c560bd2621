/// <summary>
/// MyGallery comes first so default(ArtCategory) differs from the default tab (ArtDB.CategoryOrder[1], Other).
/// </summary>
public enum ArtCategory
{
    MyGallery,
    Other,
    Sandbox
}
