// Stand-in for UnityEngine.Networking (UnityWebRequest, its upload/download handlers and the
// operation SendWebRequest returns) and for the old UnityEngine.WWW. Requests go out through
// System.Net.Http.HttpClient without blocking; a file:// URL reads the local file. A request
// finishes on a later frame than the one that sent it: the player loop polls the transfer.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine.Networking;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbPOST = "POST";

        private static readonly HttpClient client = new HttpClient(new SocketsHttpHandler { UseProxy = false })
        {
            Timeout = System.Threading.Timeout.InfiniteTimeSpan
        };

        private readonly string url;
        private readonly string method;
        private readonly List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>>();
        private CancellationTokenSource cancel;
        private Task transfer;
        private UnityWebRequestAsyncOperation operation;
        private bool disposed;
        // Set by the transfer; read on the main thread once the transfer's task has completed.
        private long code;
        private string failure;
        private bool connectionFailed;
        private byte[] received;
        private string charset;

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerBuffer() };
        }

        /// <summary>Seconds before the request is given up as a network error; 0 waits for ever.</summary>
        public int timeout { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }

        /// <summary>True once done with an HTTP status of 400 or more.</summary>
        public bool isHttpError { get { return Done && !connectionFailed && code >= 400; } }
        /// <summary>True once done when the server could not be reached or the time ran out.</summary>
        public bool isNetworkError { get { return Done && connectionFailed; } }

        /// <summary>
        /// Unity's UnityWebRequest exposes responseCode and error publicly. In this stub the status
        /// code stays private and error is internal, so code outside the stub can only read
        /// isHttpError and isNetworkError.
        /// </summary>
        private bool Done { get { return operation != null && operation.isDone; } }
        /// <summary>Why the request failed (for the stand-in's own diagnostics; src reads only the flags).</summary>
        internal string error { get { return Done ? failure : null; } }

        public void SetRequestHeader(string name, string value)
        {
            if (transfer != null) throw new InvalidOperationException("UnityWebRequest has already been sent; cannot modify headers");
            headers.RemoveAll(h => string.Equals(h.Key, name, StringComparison.OrdinalIgnoreCase));
            headers.Add(new KeyValuePair<string, string>(name, value));
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (disposed) throw new ObjectDisposedException(nameof(UnityWebRequest));
            if (transfer != null) throw new InvalidOperationException("UnityWebRequest has already been sent; cannot begin sending the request again");
            cancel = new CancellationTokenSource();
            if (timeout > 0) cancel.CancelAfter(TimeSpan.FromSeconds(timeout));
            var body = uploadHandler?.data;
            transfer = Transfer(body, cancel.Token);
            operation = new UnityWebRequestAsyncOperation();
            WebRequestPoller.Add(this);
            return operation;
        }

        internal bool TransferFinished { get { return transfer != null && transfer.IsCompleted; } }

        /// <summary>Called on the main thread once the transfer is over: hands the body on and finishes the operation.</summary>
        internal void Complete()
        {
            if (operation == null || operation.isDone) return;
            if (transfer.IsFaulted && failure == null)
            {
                connectionFailed = true;
                failure = transfer.Exception?.GetBaseException().Message ?? "Unknown Error";
            }
            if (downloadHandler != null) downloadHandler.Receive(connectionFailed ? null : received, charset);
            operation.Finish();
        }

        private async Task Transfer(byte[] body, CancellationToken token)
        {
            Uri uri;
            var text = url ?? "";
            if (text.Length > 0 && !text.Contains("://")) text = "http://" + text;
            if (!Uri.TryCreate(text, UriKind.Absolute, out uri))
            {
                Fail("Malformed URL");
                return;
            }
            if (uri.IsFile)
            {
                await ReadFile(uri.LocalPath, token);
                return;
            }
            if (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps)
            {
                Fail("Unsupported Protocol");
                return;
            }
            try
            {
                using (var message = new HttpRequestMessage(new HttpMethod(method ?? "GET"), uri))
                {
                    if (body != null)
                    {
                        message.Content = new ByteArrayContent(body);
                        var type = uploadHandler?.contentType;
                        if (!string.IsNullOrEmpty(type)) message.Content.Headers.TryAddWithoutValidation("Content-Type", type);
                    }
                    foreach (var h in headers)
                    {
                        if (message.Headers.TryAddWithoutValidation(h.Key, h.Value)) continue;
                        if (message.Content == null) message.Content = new ByteArrayContent(new byte[0]);
                        message.Content.Headers.Remove(h.Key);
                        message.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
                    using (var response = await client.SendAsync(message, HttpCompletionOption.ResponseContentRead, token).ConfigureAwait(false))
                    {
                        code = (long)response.StatusCode;
                        charset = response.Content.Headers.ContentType?.CharSet;
                        received = await response.Content.ReadAsByteArrayAsync(token).ConfigureAwait(false);
                        if (code >= 400) failure = "HTTP/1.1 " + code + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (OperationCanceledException) when (cancel.IsCancellationRequested)
            {
                Fail(disposed ? "Request aborted" : "Request timeout");
            }
            catch (HttpRequestException e)
            {
                var socket = e.InnerException as SocketException ?? e.InnerException?.InnerException as SocketException;
                Fail(socket != null && (socket.SocketErrorCode == SocketError.HostNotFound || socket.SocketErrorCode == SocketError.NoData || socket.SocketErrorCode == SocketError.TryAgain)
                    ? "Cannot resolve destination host"
                    : "Cannot connect to destination host");
            }
        }

        private async Task ReadFile(string path, CancellationToken token)
        {
            try
            {
                received = await File.ReadAllBytesAsync(path, token).ConfigureAwait(false);
                code = 200;
            }
            catch (OperationCanceledException) when (cancel.IsCancellationRequested)
            {
                Fail(disposed ? "Request aborted" : "Request timeout");
            }
            catch (Exception e) when (e is FileNotFoundException || e is DirectoryNotFoundException)
            {
                code = 404;
                failure = "HTTP/1.1 404 Not Found";
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                code = 403;
                failure = "HTTP/1.1 403 Forbidden";
            }
        }

        private void Fail(string message)
        {
            connectionFailed = true;
            code = 0;
            received = null;
            failure = message;
        }

        /// <summary>Aborts a transfer still running; the request is then never finished.</summary>
        public void Dispose()
        {
            if (disposed) return;
            disposed = true;
            WebRequestPoller.Remove(this);
            if (cancel != null && !TransferFinished) cancel.Cancel();
        }
    }

    /// <summary>What SendWebRequest returns: a coroutine may yield it until the request is done.</summary>
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        /// <summary>
        /// Unity's UnityWebRequestAsyncOperation also has a webRequest property that leads back to
        /// its request. This stub's operation keeps no such link, so code that is handed only the
        /// operation cannot reach the request.
        /// </summary>
        internal UnityWebRequestAsyncOperation() { }
    }

    public class UploadHandler
    {
        internal byte[] data;
        /// <summary>
        /// In this stub, contentType is internal and fixed by each handler class: null for the base
        /// class and "application/octet-stream" for the raw handler. Unity's
        /// UploadHandler.contentType is public and can be set by the caller.
        /// </summary>
        internal virtual string contentType { get { return null; } }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { this.data = data; }
        internal override string contentType { get { return "application/octet-stream"; } }
    }

    public class DownloadHandler
    {
        /// <summary>
        /// Here the body can be read only as text. Unity's DownloadHandler also gives the raw bytes
        /// through its public data property.
        /// </summary>
        private byte[] bytes;
        private string charset;

        internal void Receive(byte[] data, string charset)
        {
            bytes = data;
            this.charset = charset;
        }

        /// <summary>The body as text (the response's charset, else UTF-8); empty before the body arrives.</summary>
        public string text
        {
            get
            {
                if (bytes == null) return "";
                Encoding encoding = Encoding.UTF8;
                if (!string.IsNullOrEmpty(charset))
                {
                    try { encoding = Encoding.GetEncoding(charset.Trim('"')); }
                    catch (ArgumentException) { }
                }
                return encoding.GetString(bytes);
            }
        }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler { }

    /// <summary>Once a frame, finishes the requests whose transfers are over (never on the frame that sent them).</summary>
    internal static class WebRequestPoller
    {
        private static readonly List<(UnityWebRequest request, int frame)> pending = new List<(UnityWebRequest, int)>();
        private static bool hooked;

        internal static void Add(UnityWebRequest request)
        {
            if (!hooked)
            {
                hooked = true;
                EngineLoop.OnUpdate += Poll;
            }
            pending.Add((request, Time.frameCount));
        }

        internal static void Remove(UnityWebRequest request) { pending.RemoveAll(p => p.request == request); }

        private static void Poll()
        {
            foreach (var p in pending.ToArray())
                if (p.frame != Time.frameCount && p.request.TransferFinished)
                {
                    pending.Remove(p);
                    p.request.Complete();
                }
        }
    }
}

namespace UnityEngine
{
    /// <summary>The old download object: a GET that a coroutine yields until done, then reads as text.</summary>
    public class WWW : CustomYieldInstruction
    {
        /// <summary>
        /// Unity's WWW also offers bytes, error and isDone. This stub gives only text and
        /// keepWaiting.
        /// </summary>
        private readonly UnityWebRequest request;
        private readonly UnityWebRequestAsyncOperation operation;

        public WWW(string url)
        {
            request = UnityWebRequest.Get(url);
            operation = request.SendWebRequest();
        }

        public override bool keepWaiting { get { return !operation.isDone; } }

        /// <summary>The body as text; empty while downloading or after a network error.</summary>
        public string text
        {
            get
            {
                if (!operation.isDone)
                {
                    Debug.LogError("You are trying to load data from a www stream which has not completed the download yet.\nYou need to yield the download or wait until isDone returns true.");
                    return "";
                }
                return request.isNetworkError ? "" : request.downloadHandler.text;
            }
        }
    }
}
