// Stand-in for the Unity engine: UnityWebRequest and WWW doing real HTTP through HttpClient.
// A request runs in the background once sent; isDone turns true on a later frame, once the answer is in.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using UnityEngine.Networking;

namespace UnityEngine.Networking {
    public class DownloadHandler {
        internal byte[] received;
        public byte[] data { get { return received; } }
        public string text { get { return received == null ? null : Encoding.UTF8.GetString(received); } }
        internal virtual void Receive(byte[] body) { received = body; }
    }
    public sealed class DownloadHandlerBuffer : DownloadHandler { }
    public sealed class DownloadHandlerTexture : DownloadHandler {
        public Texture2D texture { get; private set; }
        internal override void Receive(byte[] body) {
            base.Receive(body);
            texture = new Texture2D(0, 0);
            texture.LoadImage(body);
        }
    }
    public class UploadHandler {
        internal byte[] body;
        public byte[] data { get { return body; } }
    }
    public sealed class UploadHandlerRaw : UploadHandler {
        public UploadHandlerRaw(byte[] data) { body = data; }
    }

    public class UnityWebRequest : IDisposable {
        /// <summary>
        /// Every request here times out after 30 seconds, whereas a Unity request has no timeout
        /// unless its timeout is set.
        /// </summary>
        internal static readonly HttpClient Client = new HttpClient(new HttpClientHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds(30) };
        readonly Dictionary<string, string> _headers = new Dictionary<string, string>();
        Dictionary<string, string> _responseHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        Task _task;
        int _sentFrame;

        public string url;
        public string method;
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public bool isNetworkError { get; private set; }

        public UnityWebRequest(string url) : this(url, "GET", null, null) { }
        public UnityWebRequest(string url, string method) : this(url, method, null, null) { }
        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler) {
            this.url = url; this.method = method; this.downloadHandler = downloadHandler; this.uploadHandler = uploadHandler;
        }

        public void SetRequestHeader(string name, string value) { _headers[name] = value; }
        public string GetResponseHeader(string name) { string v; return _responseHeaders.TryGetValue(name, out v) ? v : null; }
        public Dictionary<string, string> GetResponseHeaders() { return _responseHeaders; }

        public AsyncOperation Send() { return SendWebRequest(); }
        /// <summary>
        /// Calling this again on the same request sends it once more here, whereas Unity throws
        /// when a request is sent a second time.
        /// </summary>
        public AsyncOperation SendWebRequest() {
            _sentFrame = Time.frameCount;
            var message = new HttpRequestMessage(new HttpMethod(method), url);
            if (uploadHandler != null) message.Content = new ByteArrayContent(uploadHandler.body ?? new byte[0]);
            foreach (var h in _headers) {
                if (h.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase)) {
                    if (message.Content == null) message.Content = new ByteArrayContent(new byte[0]);
                    message.Content.Headers.Remove(h.Key);
                    message.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                } else message.Headers.TryAddWithoutValidation(h.Key, h.Value);
            }
            _task = Run(message);
            return new AsyncOperation(() => isDone);
        }

        async Task Run(HttpRequestMessage message) {
            try {
                using (var response = await Client.SendAsync(message).ConfigureAwait(false)) {
                    var body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    foreach (var h in response.Headers.Concat(response.Content.Headers)) _responseHeaders[h.Key] = string.Join(",", h.Value);
                    responseCode = (long)response.StatusCode;
                    if (downloadHandler != null) downloadHandler.Receive(body);
                }
            } catch (Exception e) {
                isNetworkError = true;
                error = e.GetBaseException().Message;
            }
        }

        /// <summary>True from the frame after Send once the answer has arrived; the frame waits up to the timeout for it.</summary>
        public bool isDone {
            get {
                if (_task == null || Time.frameCount <= _sentFrame) return false;
                // Unity's isDone only reads the request's state and never stops the frame to wait
                // for the answer.
                if (!_task.IsCompleted) _task.Wait(Client.Timeout);
                return _task.IsCompleted;
            }
        }
        /// <summary>
        /// Does nothing here, whereas disposing a Unity request aborts it if it is still running
        /// and frees its native resources.
        /// </summary>
        public void Dispose() { }
    }
}

namespace UnityEngine {
    public class AsyncOperation : CustomYieldInstruction {
        readonly Func<bool> _done;
        internal AsyncOperation(Func<bool> done) { _done = done; }
        public bool isDone { get { return _done(); } }
        public override bool keepWaiting { get { return !_done(); } }
    }

    public sealed class WWWForm {
        internal readonly MultipartFormDataContent content = new MultipartFormDataContent();
        public void AddField(string fieldName, string value) { content.Add(new StringContent(value ?? ""), fieldName); }
        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType) {
            var part = new ByteArrayContent(contents);
            part.Headers.TryAddWithoutValidation("Content-Type", mimeType);
            content.Add(part, fieldName, string.IsNullOrEmpty(fileName) ? "file.dat" : fileName);
        }
    }

    /// <summary>The old web call: a GET, or a multipart POST of a WWWForm.</summary>
    public class WWW : CustomYieldInstruction, IDisposable {
        readonly UnityWebRequest _request;
        public WWW(string url) {
            _request = new UnityWebRequest(url, "GET", new DownloadHandlerBuffer(), null);
            _request.SendWebRequest();
        }
        public WWW(string url, WWWForm form) {
            _request = new UnityWebRequest(url, "POST", new DownloadHandlerBuffer(), new UploadHandlerRaw(form.content.ReadAsByteArrayAsync().Result));
            _request.SetRequestHeader("Content-Type", form.content.Headers.ContentType.ToString());
            _request.SendWebRequest();
        }
        public string url { get { return _request.url; } }
        public bool isDone { get { return _request.isDone; } }
        public override bool keepWaiting { get { return !isDone; } }
        public string error {
            get {
                if (!isDone) return null;
                if (_request.isNetworkError) return _request.error;
                return _request.responseCode >= 400 ? _request.responseCode + " Error" : null;
            }
        }
        public string text { get { return isDone ? _request.downloadHandler.text : null; } }
        public byte[] bytes { get { return isDone ? _request.downloadHandler.data : null; } }
        public Dictionary<string, string> responseHeaders { get { return _request.GetResponseHeaders(); } }
        public static string EscapeURL(string s) { return Uri.EscapeDataString(s).Replace("%20", "+"); }
        public void Dispose() { }
    }
}
