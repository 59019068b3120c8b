// Stand-in for the Unity engine: UnityWebRequest, its handlers and its yieldable operation.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine.Networking
{
    public abstract class DownloadHandler : IDisposable
    {
        internal HttpCall call;

        public byte[] data
        {
            get { return call != null && call.isDone ? call.body : null; }
        }

        public string text
        {
            get { return data == null ? null : Encoding.UTF8.GetString(data); }
        }

        public void Dispose()
        {
        }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
    }

    public abstract class UploadHandler : IDisposable
    {
        public byte[] data { get; protected set; }
        public string contentType { get; set; }

        public void Dispose()
        {
        }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data)
        {
            this.data = data;
        }
    }

    public sealed class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }

        public override bool isDone
        {
            get { return webRequest.isDone; }
        }

        public override float progress
        {
            // Only 0 before the call is done and 1 after, where Unity reports fractional progress
            // during the transfer.
            get { return isDone ? 1f : 0f; }
        }
    }

    public class UnityWebRequest : IDisposable
    {
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        HttpCall call;

        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
        {
            this.url = url;
            this.method = method;
            this.downloadHandler = downloadHandler;
            this.uploadHandler = uploadHandler;
        }

        public UnityWebRequest(string url, string method) : this(url, method, null, null)
        {
        }

        public UnityWebRequest(string url) : this(url, "GET", null, null)
        {
        }

        public static UnityWebRequest Get(string url)
        {
            return new UnityWebRequest(url, "GET", new DownloadHandlerBuffer(), null);
        }

        // The fields as an application/x-www-form-urlencoded body.
        public static byte[] SerializeSimpleForm(Dictionary<string, string> formFields)
        {
            var pairs = new List<string>();
            foreach (var field in formFields)
                pairs.Add(Uri.EscapeDataString(field.Key) + "=" + Uri.EscapeDataString(field.Value));
            return Encoding.UTF8.GetBytes(string.Join("&", pairs));
        }

        public string url { get; set; }
        public string method { get; set; }
        public int timeout { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }

        public bool isDone
        {
            get { return call != null && call.isDone; }
        }

        public bool isNetworkError
        {
            get { return isDone && call.networkError; }
        }

        public bool isHttpError
        {
            get { return isDone && !call.networkError && call.responseCode >= 400; }
        }

        public long responseCode
        {
            get { return isDone ? call.responseCode : 0; }
        }

        public string error
        {
            get { return isDone ? call.error : null; }
        }

        /// <summary>
        /// Takes any name at any time, where Unity throws for reserved headers or once the request
        /// is sent; a header set after sending is never sent here.
        /// </summary>
        public void SetRequestHeader(string name, string value)
        {
            headers[name] = value;
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (call != null)
                throw new InvalidOperationException("UnityWebRequest has already been sent; its method cannot be changed");
            string type = uploadHandler?.contentType ?? (uploadHandler != null ? "application/octet-stream" : null);
            call = HttpCall.Start(url, method, uploadHandler?.data, type, headers, timeout);
            if (downloadHandler != null)
                downloadHandler.call = call;
            return new UnityWebRequestAsyncOperation { webRequest = this };
        }

        /// <summary>
        /// Does nothing, where Unity's Dispose releases the request's resources and, by default,
        /// its handlers.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
