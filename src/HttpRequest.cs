using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// One download at a time; a new SendRequest drops the one in flight. p_error is 0 on success, the HTTP status
/// for an HTTP error, -1 for a network error.
/// </summary>
public class HttpRequest : MonoBehaviour
{
    public Action<HttpRequest> OnRequestFinished = (a) => { };

    public bool p_loading { get; private set; }
    public int p_error { get; private set; }
    public string p_stringData { get; private set; }
    public byte[] p_rawData { get; private set; }

    private UnityWebRequest request;
    private Coroutine routine;

    public void SendRequest(string url)
    {
        if (request != null)
        {
            StopCoroutine(routine);
            request.Dispose();
        }
        p_loading = true;
        p_error = 0;
        p_stringData = null;
        p_rawData = null;
        request = UnityWebRequest.Get(url);
        routine = StartCoroutine(Download(request));
    }

    private IEnumerator Download(UnityWebRequest web)
    {
        yield return web.SendWebRequest();

        request = null;
        routine = null;
        p_error = web.result == UnityWebRequest.Result.Success ? 0
            : web.result == UnityWebRequest.Result.ProtocolError ? (int)web.responseCode : -1;
        p_stringData = web.downloadHandler.text;
        p_rawData = web.downloadHandler.data;
        web.Dispose();
        p_loading = false;
        OnRequestFinished(this);
    }
}
