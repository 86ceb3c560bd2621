/*
 * Asset describing one art category for the UI: its ArtCategory value, display name and normal,
 * pressed and icon button sprites, all read-only. ArtDBHelper.GetCategoryInfo takes the first
 * asset whose Category matches.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "CategoryInfo", menuName = "ScriptableObjects/CategoryInfo", order = 2)]
public class CategoryInfo : ScriptableObject
{
	[SerializeField] private ArtCategory category;
	[SerializeField] private string categoryName;

	[SerializeField] private Sprite buttonSpriteNormal;
	[SerializeField] private Sprite buttonSpritePressed;
	[SerializeField] private Sprite buttonSpriteIcon;

	public ArtCategory Category => category;
	public string CategoryName => categoryName;
	public Sprite ButtonSpriteNormal => buttonSpriteNormal;
	public Sprite ButtonSpritePressed => buttonSpritePressed;
	public Sprite ButtonSpriteIcon => buttonSpriteIcon;
}
