/*
 * Art entry implementing IArtInfo, set up in the inspector as an asset or built in code for
 * sandbox art. RemoteID is always -1, and no instance is premium or lacks a sprite.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "ArtInfo", menuName = "ScriptableObjects/ArtInfo", order = 2)]
public class ArtInfo : ScriptableObject, IArtInfo
{
	[SerializeField] private Sprite sprite;
	[SerializeField] private List<ArtCategory> categories;

	/// <summary>
	/// Not serialized, so it is false on instances loaded as assets and set only through the
	/// constructor.
	/// </summary>
	private bool isSandbox;

	[SerializeField]
    private string id = string.Empty;

    public ArtInfo(string id, Sprite sprite, List<ArtCategory> categories, bool isSandbox)
    {
        this.id = id;
        this.sprite = sprite;
        this.categories = categories;
        this.isSandbox = isSandbox;
    }

    public int RemoteID => -1;
    public string ID => id;
    public bool IsPremium => false;
    public bool IsSandbox => isSandbox;
    public Sprite Sprite => sprite;
    public List<ArtCategory> Categories => categories;
    public bool IsSpriteAvailable() => true;

    /// <summary>
    /// Replaces the ID with a new GUID string; GetNewSandboxArt uses it to give each blank canvas
    /// its own ID.
    /// </summary>
    public void GenerateGUID()
    {
        id = System.Guid.NewGuid().ToString();
    }
}
