/*
 * Downloads the remote content index and single art files. The index's first line is the base URL
 * for art files, and each later line is one art record. The parsed records go to the caller's
 * one-shot callback, or null if the index has fewer than two lines. A downloaded art file is
 * saved, then kept and added to the art DB only if its sprite loads, and deleted otherwise.
 * OnRemoteArtDownloaded reports the ID and the result either way. Init must run before
 * DownloadRemoteArt, which uses the static instance and the base URL set by the index.
 */
using Supyrb;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class RemoteContentController : MonoBehaviour
{
	private const string REMOTE_ART_URL_FORMAT = "{0}/{1}.dat";

	[SerializeField] private string contentURL;
	[SerializeField] private RemoteContentDownloader downloader;

	private string remoteArtsUrl;
	private static RemoteContentController instance;
	private DateTime start;

	Action<List<RemoteArtInfo>> onContentFileDownloaded;

    public static Action<string, bool> OnRemoteArtDownloaded = (_,__) => { };

	public bool LoadingContentInfo { get { return downloader.LoadingContentFile; } }

	public void Init()
	{
		instance = this;
		// Logs an error when the configured URL is still the test index.
		if (contentURL == "https://s3.amazonaws.com/com.example.colorapp.test/index.dat")
			Debug.LogError("Remember to change url to content instead of test!!");

		downloader.Init();
	}

	public void DownloadContentFile(Action<List<RemoteArtInfo>> onContentFileDownloaded)
	{
		this.onContentFileDownloaded = onContentFileDownloaded;
		start = DateTime.UtcNow;

		downloader.GetContentFile(contentURL, OnContentFileDownloaded);
	}

	private void OnContentFileDownloaded(string[] contentFileLines)
	{
		if (contentFileLines != null && contentFileLines.Length > 1)
		{
			List<RemoteArtInfo> remoteArts = new List<RemoteArtInfo>();

			this.remoteArtsUrl = contentFileLines[0];
			// Trims carriage returns left by CRLF line endings, which would otherwise end up in
			// the URL and the parsed fields.
			this.remoteArtsUrl = remoteArtsUrl.TrimEnd('\r');

			for (int i = 1; i < contentFileLines.Length; i++)
			{
				string line = contentFileLines[i].TrimEnd('\r');
				RemoteArtInfo remoteArtInfo = RemoteArtInfo.Parse(line);
				if (remoteArtInfo != null)
				{
					remoteArts.Add(remoteArtInfo);
				}
			}

			// Unparseable lines are dropped, so the list can be empty even when the index had
			// records.
			onContentFileDownloaded(remoteArts);
		}
		else
		{
			onContentFileDownloaded(null);
		}

		// Cleared after use so each request's callback runs only once.
		this.onContentFileDownloaded = null;
	}

	public static void DownloadRemoteArt(RemoteArtInfo info)
	{
		// For example, a base URL B and ID abc give the request B/abc.dat.
		instance.downloader.GetArt(string.Format(REMOTE_ART_URL_FORMAT, instance.remoteArtsUrl, info.ID), info, instance.OnRemoteArtDownloadedCallback);
	}

	private void OnRemoteArtDownloadedCallback(byte[] file, RemoteArtInfo info)
	{
		string savePath = string.Format(RemoteArtInfo.REMOTE_ART_LOCAL_SAVE_FORMAT, Application.persistentDataPath, info.ID);
		// The save path is built from the ID, so it is checked to stay inside the data folder
		// before anything is written.
		if (file != null && IsInsideFolder(savePath, Application.persistentDataPath))
		{
			File.WriteAllBytes(savePath, file);
			// Reading Sprite decrypts and decodes the file just written, which checks that the
			// download is a usable image.
			bool loaded = info.Sprite != null;
			if (loaded)
				DBs.ArtDB.RemoteArts.Add(info);
			else
				File.Delete(savePath);

			OnRemoteArtDownloaded(info.ID, loaded);
		}
		else
		{
			OnRemoteArtDownloaded(info.ID, false);
		}
	}

	private static bool IsInsideFolder(string path, string folder)
	{
		// The trailing separator stops a sibling folder sharing the same prefix from passing the
		// check.
		string fullFolder = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
		return Path.GetFullPath(path).StartsWith(fullFolder, StringComparison.Ordinal);
	}
}
