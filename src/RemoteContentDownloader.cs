/*
 * Downloads a text content file through one dedicated HttpRequest, and art files through a pool of
 * workersCount HttpRequest components. Init adds all of them to this GameObject and must run
 * before any other call. Art requests wait in pendingRequests until a worker is idle. Each
 * finished download passes its bytes, or null on error, to that request's callback, drops the
 * request and starts the next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RemoteContentDownloader : MonoBehaviour
{
	/// <summary>
	/// With zero, the pool is empty and art requests are queued but never started.
	/// </summary>
	[SerializeField] private int workersCount;

	private List<HttpRequest> workers;

	private HttpRequest contentDownloader;
	/// <summary>
	/// Only the latest callback is kept; a second GetContentFile before the first completes
	/// replaces it.
	/// </summary>
	private Action<string[]> onContentFileDownloaded;

	private List<RequestInfo> pendingRequests;

	public bool LoadingContentFile => contentDownloader.p_loading;

	public void Init()
	{
		pendingRequests = new List<RequestInfo>();
		workers = new List<HttpRequest>();

		for (int i = 0; i < workersCount; i++)
		{
			workers.Add(gameObject.AddComponent<HttpRequest>());
		}

		contentDownloader = gameObject.AddComponent<HttpRequest>();
	}

	public void GetContentFile(string url, Action<string[]> onContentFileDownloaded)
	{
		this.onContentFileDownloaded = onContentFileDownloaded;
		// Removing before adding keeps a single subscription however often this is called.
		contentDownloader.OnRequestFinished -= OnContentFileLoaded;
		contentDownloader.OnRequestFinished += OnContentFileLoaded;
		contentDownloader.SendRequest(url);
	}

	private void OnContentFileLoaded(HttpRequest worker)
	{
		contentDownloader.OnRequestFinished -= OnContentFileLoaded;

		if (contentDownloader.p_error == 0)
		{
			string responseText = contentDownloader.p_stringData;

			// Stripping outer newlines avoids empty first or last rows, e.g. "\na\nb\n" gives
			// ["a","b"].
			responseText = responseText.TrimStart('\n');
			responseText = responseText.TrimEnd('\n');

			string[] rows = responseText.Split('\n');
			onContentFileDownloaded(rows);
		}
		else
		{
			onContentFileDownloaded(null);
		}
	}

	public void GetArt(string url, RemoteArtInfo downloadedArtInfo, Action<byte[], RemoteArtInfo> onArtDownloaded)
	{
		pendingRequests.Add(new RequestInfo(url, downloadedArtInfo, onArtDownloaded));
		RunArtDownloaderIfAvailable();
	}

	private void RunArtDownloaderIfAvailable()
	{
		// Pairs the first idle worker with the first unassigned request, starting at most one
		// download per call.
		HttpRequest worker = workers.FirstOrDefault(x => !x.p_loading);
		RequestInfo pendingRequest = pendingRequests.FirstOrDefault(x => x.worker == null);

		if (worker != null && pendingRequest != null)
		{
			pendingRequest.worker = worker;

			worker.OnRequestFinished += OnArtDownloaded;
			worker.SendRequest(pendingRequest.url);
		}
	}

	private void OnArtDownloaded(HttpRequest worker)
	{
		// Finds the request by the worker that served it.
		RequestInfo requestInfo = pendingRequests.FirstOrDefault(x => x.worker == worker);
		worker.OnRequestFinished -= OnArtDownloaded;

		if (worker.p_error == 0)
		{
			byte[] artData = worker.p_rawData;
			requestInfo.onArtDownloaded(artData, requestInfo.remoteArtInfo);
		}
		else
		{
			requestInfo.onArtDownloaded(null, requestInfo.remoteArtInfo);
		}

		pendingRequests.Remove(requestInfo);
		RunArtDownloaderIfAvailable();
	}

	private class RequestInfo
	{
		public string url;
		public RemoteArtInfo remoteArtInfo;
		public Action<byte[], RemoteArtInfo> onArtDownloaded;
		public HttpRequest worker;

		public RequestInfo(string url, RemoteArtInfo remoteArtInfo, Action<byte[], RemoteArtInfo> onArtDownloaded)
		{
			this.url = url;
			this.remoteArtInfo = remoteArtInfo;
			this.onArtDownloaded = onArtDownloaded;
			this.worker = null;
		}
	}
}
