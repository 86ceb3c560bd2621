/*
 * Keeps art lists per category and serves pages of them to a single pending callback. On wake it
 * fills the local categories, starts a remote content download and begins a polling loop that
 * downloads again periodically. A request that can't be served from memory is stored, and when a
 * download started here finishes, the stored request is retried without permission to download
 * again. Remote entries are merged into the "Other" list in descending RemoteID order.
 */
using JalvoVio;
using Sirenix.OdinInspector;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ArtsInfoProvider : MonoBehaviour
{
    [SerializeField]
    private RemoteContentController remoteContentController;

    private Dictionary<string, List<IArtInfo>> artsInfo;
    private DateTime lastTimeContentFileDownloaded;
    private bool wasContentFileDownloaded;

    /// <summary>
    /// These fields hold the last request so the download callback can repeat it. The callback
    /// field is cleared once an answer is given.
    /// </summary>
    private Action<List<IArtInfo>> onInfoCollect;
    private int startIndex;
    private int count;
    private string category;

    [SerializeField]
    private float contentFileRefreshTime = 1f;

    public void Awake()
    {
        remoteContentController.Init();
        artsInfo = new Dictionary<string, List<IArtInfo>>();
        artsInfo[ArtCategory.Other.ToString()] = DBs.ArtDB.AllAvailableArts;
        artsInfo[ArtCategory.MyGallery.ToString()] = ArtDBHelper.GetArtForMyGallery();
        DownloadContentFile();
        StartCoroutine(RefreshContentFileCor());
    }

    public void RefreshMyGalleryArtsList()
    {
        artsInfo[ArtCategory.MyGallery.ToString()] = ArtDBHelper.GetArtForMyGallery();
    }

    public void RefreshSandboxArtsList()
    {
        artsInfo[ArtCategory.Sandbox.ToString()] = ArtDBHelper.GetArtForSandbox();
    }

    /// <summary>
    /// The category must already have a dictionary entry. Sandbox only gets one after
    /// RefreshSandboxArtsList. While the controller is loading, nothing is answered here, and the
    /// request simply stays stored.
    /// </summary>
    public void GetArtsInfo(Action<List<IArtInfo>> onInfoCollect, int startIndex, int count, string category, bool couldDownloadContent)
    {
        this.onInfoCollect = onInfoCollect;
        this.startIndex = startIndex;
        this.count = count;
        this.category = category;

        if (!remoteContentController.LoadingContentInfo)
        {
            bool shouldFilterByRemoteIdSeq = true;
            if (!HaveCategoryRemoteContent(category))
            {
                shouldFilterByRemoteIdSeq = false;
            }

            List<IArtInfo> arts = TryGetArtsFromLoaded(artsInfo[category], startIndex, count, shouldFilterByRemoteIdSeq, category);

            if (arts != null)
            {
                onInfoCollect(arts);
                this.onInfoCollect = null;
            }
            else if (couldDownloadContent && HaveCategoryRemoteContent(category))
            {
                remoteContentController.DownloadContentFile(OnContentFileDownloaded);
            }
            else
            {
                // A null result tells the caller that no page is available and no download will be
                // tried.
                onInfoCollect(null);
                this.onInfoCollect = null;
            }
        }
    }

    private List<IArtInfo> TryGetArtsFromLoaded(List<IArtInfo> list, int startIndex, int count, bool checkRemoteID, string category)
    {
        List<IArtInfo> onlyFree = new List<IArtInfo>();
        if (HaveCategoryRemoteContent(category))
        {
            onlyFree = ArtDBHelper.GetArtsFilteredByFreeContentRatio(list);
        }
        else
        {
            onlyFree = list;
        }

        if (onlyFree.Count > 0)
        {
            bool hasNoGaps = true;
            // Example: with 10 free arts, startIndex 4 and count 5, this gives min(5, 6) = 5. With
            // startIndex 10 it gives 0, and the method returns null.
            int maxFreeArts = Mathf.Clamp(count, 0, onlyFree.Count - startIndex);
            int idxOfFirstFreeElem = list.IndexOf(onlyFree[Mathf.Clamp(startIndex, 0, onlyFree.Count - 1)]);
            int idxOfLastFreeElem = list.IndexOf(onlyFree[Mathf.Clamp(startIndex + maxFreeArts, 0, onlyFree.Count - 1)]);
            if (checkRemoteID)
            {
                for (int i = idxOfFirstFreeElem; i < idxOfLastFreeElem; i++)
                {
                    if (i > 0)
                    {
                        // The list is expected to descend by RemoteID one step at a time. A jump,
                        // such as 7 following 9, means an item is missing and makes the page count
                        // as not loaded. A RemoteID of -1 is always accepted.
                        hasNoGaps &= list[i].RemoteID + 1 == list[i - 1].RemoteID || list[i].RemoteID == -1;
                    }
                }
            }

            if (hasNoGaps && maxFreeArts > 0)
            {
                return onlyFree.GetRange(startIndex, maxFreeArts);
            }
            else
            {
                return null;
            }
        }
        else
        {
            return null;
        }
    }

    private bool HaveCategoryRemoteContent(string category)
    {
        return category != ArtCategory.MyGallery.ToString() && category != ArtCategory.Sandbox.ToString();
    }

    private IEnumerator RefreshContentFileCor()
    {
        while (true)
        {
            // The check runs every 10 seconds. It downloads when contentFileRefreshTime minutes
            // have passed since the last request. Until a download has succeeded, it also
            // downloads every half minute.
            yield return new WaitForSeconds(10);

            var minutesFromLastDownload = (DateTime.UtcNow - lastTimeContentFileDownloaded).TotalMinutes;

            if (minutesFromLastDownload >= contentFileRefreshTime || (minutesFromLastDownload >= 0.5f && !wasContentFileDownloaded))
            {
                DownloadContentFile();
            }
        }
    }

    private void DownloadContentFile()
    {
        remoteContentController.DownloadContentFile(OnContentFileDownloaded);
        // The timestamp records when the request was sent, not when it finished, so a failed
        // request still delays the next retry.
        lastTimeContentFileDownloaded = DateTime.UtcNow;
    }

    private void OnContentFileDownloaded(List<RemoteArtInfo> remoteArtsInfo)
    {
        if (remoteArtsInfo != null)
        {
            wasContentFileDownloaded = true;
            MergeLists(artsInfo[ArtCategory.Other.ToString()], remoteArtsInfo);
        }
        if (onInfoCollect != null)
        {
            // Passing false here stops an unanswerable request from causing an endless loop of
            // downloads.
            GetArtsInfo(onInfoCollect, startIndex, count, category, false);
        }
    }

    private void MergeLists(List<IArtInfo> artsInfo, List<RemoteArtInfo> remoteArtsInfo)
    {
        bool wasChanged = false;
        foreach (var remoteArt in remoteArtsInfo)
        {
            // Only remote arts whose RemoteID is not already present are added, so repeated
            // downloads don't create duplicates.
            if (artsInfo.FirstOrDefault(x => x.RemoteID == remoteArt.RemoteID) == null)
            {
                wasChanged = InsertRemoteArtInfo(artsInfo, remoteArt);
            }
        }

        if (wasChanged)
        {
        }
    }

    private bool InsertRemoteArtInfo(List<IArtInfo> list, RemoteArtInfo info)
    {
        bool wasInserted = false;

        if (list.Count == 0)
        {
            list.Add(info);
        }
        else
        {
            for (int i = 0; i < list.Count; i++)
            {
                // Each art is inserted before the first entry with a smaller RemoteID or with -1,
                // which keeps the list descending and the -1 entries last. The method returns true
                // only for such an insertion, not when the art is appended.
                if (info.RemoteID > list[i].RemoteID || list[i].RemoteID == -1)
                {
                    list.Insert(i, info);
                    wasInserted = true;
                    break;
                }
            }

            if (!wasInserted)
            {
                list.Add(info);
            }
        }

        return wasInserted;
    }
}
