/*
 * A saved list of downloaded remote arts, kept sorted by RemoteID and stored as one
 * Parse-compatible line per art. The constructor loads the file and skips lines that do not parse.
 * Each Add inserts in order and rewrites the whole file.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class RemoteArtsInfo : IEnumerable<RemoteArtInfo>
{
    private const int actualSaveVersion = 1;
    
	private List<RemoteArtInfo> arts = new List<RemoteArtInfo>();

	public RemoteArtsInfo()
    {
		TryLoad();
    }

	private string Path => Application.persistentDataPath + "/RemoteContent.dat";
    public int Count => arts.Count;

    public void Add(RemoteArtInfo newArt)
    {
		if (arts.Count == 0)
		{
			arts.Add(newArt);
		}
		else
		{
			bool added = false;
			for (int i = 0; i < arts.Count; i++)
			{
				// Inserts before the first larger ID, so equal IDs go after existing ones. For
				// example, IDs 3 and 7 plus a new 5 give 3, 5, 7.
				if (arts[i].RemoteID > newArt.RemoteID)
				{
					arts.Insert(i, newArt);
					added = true;
					break;
				}
			}

			if(!added)
				arts.Add(newArt);
		}

		// The whole list is rewritten on every add, so the file always matches memory.
		Save();
    }

	public RemoteArtInfo this[int index]
    {
		get
		{
			return arts[index];
		}
    }

	private void Save()
	{
		string[] lines = new string[arts.Count];

		if (lines.Length > 0)
		{
			for (int i = 0; i < arts.Count; i++)
			{
				lines[i] = arts[i].ToString();
			}

			File.WriteAllLines(Path, lines);
		}
	}

	private void TryLoad()
    {
		string path = Path;
		if (File.Exists(path))
		{
			string[] lines = File.ReadAllLines(path);
			if (lines != null && lines.Length > 0)
			{
				for (int i = 0; i < lines.Length; i++)
				{
					// Parse returns null for a malformed line, and that line is skipped instead of
					// failing the whole load.
					RemoteArtInfo remoteArt = RemoteArtInfo.Parse(lines[i]);
					
					if(remoteArt != null)
					{
						arts.Add(remoteArt);
					}
				}
			}
		}
		else
		{
			arts = new List<RemoteArtInfo>();
		}
	}

    public IEnumerator<RemoteArtInfo> GetEnumerator()
    {
        return arts.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return arts.GetEnumerator();
    }
}
