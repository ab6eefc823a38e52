// Stand-in for Unity's web requests (UnityEngine.Networking.UnityWebRequest, UnityEngine.WWW): real HTTP via HttpClient, file:// reads.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    // Runs one request to the end on a worker task (the caller waits, so a request completes within the frame that sends it).
    internal static class WebFetch
    {
        /// <summary>
        /// Requests here give up after 30 seconds, while a UnityWebRequest has no timeout unless
        /// its timeout property is set.
        /// </summary>
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        internal static (long code, byte[] data, string error) Run(string url, string method, byte[] body, Dictionary<string, string> headers)
        {
            try
            {
                var uri = new Uri(url);
                if (uri.IsFile) return (200, File.ReadAllBytes(uri.LocalPath), null);
                return Task.Run(async () =>
                {
                    using (var req = new HttpRequestMessage(new HttpMethod(method), uri))
                    {
                        if (body != null)
                        {
                            req.Content = new ByteArrayContent(body);
                            req.Content.Headers.TryAddWithoutValidation("Content-Type", "application/octet-stream");
                        }
                        foreach (var h in headers)
                        {
                            if (!h.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase)) req.Headers.TryAddWithoutValidation(h.Key, h.Value);
                            else if (req.Content != null)
                            {
                                req.Content.Headers.Remove(h.Key);
                                req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                            }
                        }
                        using (var resp = await client.SendAsync(req))
                        {
                            byte[] data = await resp.Content.ReadAsByteArrayAsync();
                            int code = (int)resp.StatusCode;
                            return ((long)code, data, code >= 400 ? $"HTTP/1.1 {code} {resp.ReasonPhrase}" : null);
                        }
                    }
                }).GetAwaiter().GetResult();
            }
            catch (Exception)
            {
                return (0, null, "Cannot connect to destination host");
            }
        }
    }

    public class UploadHandlerRaw
    {
        internal readonly byte[] data;
        public UploadHandlerRaw(byte[] data) => this.data = data;
    }

    public class DownloadHandlerBuffer
    {
        internal byte[] data;
        public string text => data == null ? null : Encoding.UTF8.GetString(data);
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
    }

    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }

        private readonly string url, method;
        private readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        public UploadHandlerRaw uploadHandler { get; set; }
        public DownloadHandlerBuffer downloadHandler { get; set; }
        public long responseCode { get; private set; }
        public Result result { get; private set; }
        public string error { get; private set; }

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public void SetRequestHeader(string name, string value) => headers[name] = value;

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation();
            var (code, data, err) = WebFetch.Run(url, method, uploadHandler?.data, headers);
            responseCode = code;
            error = err;
            result = code == 0 ? Result.ConnectionError : code >= 400 ? Result.ProtocolError : Result.Success;
            if (downloadHandler != null) downloadHandler.data = data;
            op.Complete();
            return op;
        }

        /// <summary>
        /// Nothing is released here, while Unity's Dispose frees the request's native resources.
        /// </summary>
        public void Dispose() { }
    }
}

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        public byte[] bytes { get; private set; }
        public bool isDone { get; private set; }
        public override bool keepWaiting => !isDone;

        public WWW(string url)
        {
            var r = Networking.WebFetch.Run(url, "GET", null, new System.Collections.Generic.Dictionary<string, string>());
            bytes = r.data ?? new byte[0];
            // The download has already finished before the constructor returns, so isDone is true
            // at once, while Unity's WWW starts the download and finishes it in later frames.
            isDone = true;
            if (r.error != null) Debug.LogError("WWW " + url + ": " + r.error);
        }

        public void Dispose() { }
    }
}
