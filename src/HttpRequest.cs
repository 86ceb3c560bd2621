using System;
using UnityEngine;

public class HttpRequest : MonoBehaviour
{
    public Action<HttpRequest> OnRequestFinished = (a) => { };

    public bool p_loading { get; private set; }
    public int p_error { get; private set; }
    public string p_stringData { get; private set; }
    public byte[] p_rawData { get; private set; }

    public void SendRequest(string url)
    {
    }
}
