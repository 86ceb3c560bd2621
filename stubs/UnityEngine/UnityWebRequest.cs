// Stand-in for UnityEngine.Networking.UnityWebRequest, DownloadHandler and UnityWebRequestAsyncOperation (Unity engine), handing on to HttpClient.
using System;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public enum Result
        {
            InProgress,
            Success,
            ConnectionError,
            ProtocolError
        }

        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        private readonly object gate = new object();
        private readonly CancellationTokenSource cancel = new CancellationTokenSource();
        private readonly DownloadHandler handler;
        private long code;
        private Result state;
        private string postData;
        private string contentType;

        private UnityWebRequest()
        {
            handler = new DownloadHandler(gate);
        }

        public string url { get; set; }

        public DownloadHandler downloadHandler => handler;

        public long responseCode
        {
            get { lock (gate) { return code; } }
        }

        public Result result
        {
            get { lock (gate) { return state; } }
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest { url = uri };
        }

        public static UnityWebRequest Post(string uri, string postData, string contentType)
        {
            return new UnityWebRequest { url = uri, postData = postData, contentType = contentType };
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            UnityWebRequestAsyncOperation op = new UnityWebRequestAsyncOperation();
            string target = url;
            Task.Run(() => Fetch(target, op));
            return op;
        }

        public void Dispose()
        {
            cancel.Cancel();
        }

        private async Task Fetch(string target, UnityWebRequestAsyncOperation op)
        {
            long status = 0;
            byte[] body = null;
            Result outcome;
            try
            {
                using (HttpResponseMessage response = await (postData == null ? client.GetAsync(target, cancel.Token)
                    : client.PostAsync(target, new StringContent(postData, Encoding.UTF8, contentType), cancel.Token)))
                {
                    status = (long)response.StatusCode;
                    body = await response.Content.ReadAsByteArrayAsync(cancel.Token);
                    outcome = status >= 400 ? Result.ProtocolError : Result.Success;
                }
            }
            catch (Exception)
            {
                outcome = Result.ConnectionError;
            }
            lock (gate)
            {
                code = status;
                handler.Set(body);
                state = outcome;
                op.isDone = true;
            }
        }
    }

    public class DownloadHandler
    {
        private readonly object gate;
        private byte[] bytes;

        internal DownloadHandler(object gate)
        {
            this.gate = gate;
        }

        public byte[] data
        {
            get { lock (gate) { return bytes; } }
        }

        public string text => data == null ? string.Empty : Encoding.UTF8.GetString(data).TrimStart('\uFEFF');

        internal void Set(byte[] value)
        {
            bytes = value;
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation()
        {
        }
    }
}
