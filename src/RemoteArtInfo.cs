/*
 * Describes one downloadable artwork: a comma-separated record holding remote ID, ID, version and
 * premium flag, plus an encrypted image file in the persistent data folder. Parse and ToString
 * convert between the record and the object, and RemoteArtsInfo uses both for its save file. The
 * Sprite loads lazily on first access by decrypting the file and decoding it into a point-filtered
 * texture. Any failure leaves it null, so the next access tries again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

[Serializable]
public class RemoteArtInfo : IArtInfo
{
	/// <summary>
	/// A new list is built on every access, and every remote art falls in the Other category.
	/// </summary>
	public List<ArtCategory> Categories => new List<ArtCategory> { ArtCategory.Other };
	public const string REMOTE_ART_LOCAL_SAVE_FORMAT = "{0}/RA_{1}.dat";

	private const char SEPARATOR = ',';

	private Sprite sprite;
	
	public int RemoteID { get; private set; }
	public string ID { get; private set; }
	public int Version { get; private set; }
	public bool IsPremium { get; private set; }
	public bool IsSandbox { get; private set; }

	public Sprite Sprite
	{
		get
		{
			if (sprite == null)
				LoadSprite();

			return sprite;
		}
	}

	/// <summary>
	/// Built from ID, which comes from parsed input, so each caller checks IsInsideDataFolder
	/// before touching the file.
	/// </summary>
	private string Path =>
		string.Format(REMOTE_ART_LOCAL_SAVE_FORMAT, Application.persistentDataPath, ID);

	public bool IsSpriteAvailable()
	{
		string imagePath = Path;
		return IsInsideDataFolder(imagePath) && File.Exists(imagePath);
	}

	private static bool IsInsideDataFolder(string path)
	{
		// The trailing separator makes a sibling folder whose name merely starts with the data
		// path fail the prefix test.
		string fullFolder = System.IO.Path.GetFullPath(Application.persistentDataPath).TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar;
		return System.IO.Path.GetFullPath(path).StartsWith(fullFolder, StringComparison.Ordinal);
	}

	private void LoadSprite()
	{
		string imagePath = Path;
		if (IsInsideDataFolder(imagePath) && File.Exists(imagePath))
		{
			try
			{
				SimpleAES simpleAES = new SimpleAES();
				byte[] readImageBytes = File.ReadAllBytes(imagePath);
				var decryptedImageBytes = simpleAES.DecryptRC2(readImageBytes);
				// The starting size does not matter, because LoadImage resizes the texture to the
				// decoded image.
				Texture2D remoteArtTexture2D = new Texture2D(64, 64);
				bool loadingSucceeded = remoteArtTexture2D.LoadImage(decryptedImageBytes);
				if (loadingSucceeded)
				{
					remoteArtTexture2D.filterMode = FilterMode.Point;
					// The pivot sits at the bottom-left, and pixels-per-unit equals the width, so
					// the sprite is one unit wide.
					sprite = Sprite.Create(remoteArtTexture2D, new Rect(0, 0, remoteArtTexture2D.width, remoteArtTexture2D.height), Vector2.zero, remoteArtTexture2D.width, 0, SpriteMeshType.FullRect);
				}
				else
				{
					Debug.LogError("Cannot load saved remote art!");
					sprite = null;
				}
			}
			catch (Exception)
			{
				Debug.LogError("Something went wrong!");
				sprite = null;
			}
		}
		else
		{
			Debug.LogError("Image was not saved od disk !");
			sprite = null;
		}
	}

	public static RemoteArtInfo Parse(string line)
	{
		// Strips leading and trailing commas so the fields start at index 0. For example,
		// ",12,abc,3,1," gives RemoteID 12, ID abc, Version 3 and IsPremium true.
		line = line.TrimEnd(SEPARATOR);
		line = line.TrimStart(SEPARATOR);

		var remoteArtInfo = new RemoteArtInfo();
		try
		{
			var split = line.Split(SEPARATOR);
			remoteArtInfo.RemoteID = int.Parse(split[0]);
			remoteArtInfo.ID = split[1];
			remoteArtInfo.Version = int.Parse(split[2]);
			// Any nonzero value counts as premium.
			remoteArtInfo.IsPremium = int.Parse(split[3]) == 0 ? false : true;
		}
		catch (Exception)
		{
			// Missing fields or a non-numeric number throw, so the whole record is dropped rather
			// than left half filled.
			Debug.LogError("Remote art parsing failed !");
			return null;
		}

		return remoteArtInfo;
	}

	public override string ToString()
	{
		var result = new StringBuilder();

		// Field order and the 1/0 premium flag match what Parse reads back.
		result = result.Append(RemoteID.ToString()).Append(SEPARATOR)
			.Append(ID).Append(SEPARATOR)
			.Append(Version.ToString()).Append(SEPARATOR)
			.Append(IsPremium ? 1 : 0);

		return result.ToString();
	}
}
