// Stand-in for Unity's WWW (headless player): a real HTTP request over HttpClient, started in the constructor, yieldable until done.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        readonly object gate = new object();
        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        bool done;
        byte[] body = new byte[0];
        string err;

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            HttpRequestMessage request;
            try
            {
                request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
                string contentType = "application/x-www-form-urlencoded";
                if (headers != null)
                    foreach (var h in headers)
                        if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase)) contentType = h.Value;
                        else request.Headers.TryAddWithoutValidation(h.Key, h.Value);
                if (postData != null)
                {
                    request.Content = new ByteArrayContent(postData);
                    request.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
                }
            }
            catch (Exception e) { Finish(null, e.Message); return; }
            Send(request);
        }

        async void Send(HttpRequestMessage request)
        {
            try
            {
                using (HttpResponseMessage response = await client.SendAsync(request, cancel.Token).ConfigureAwait(false))
                {
                    byte[] data = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    string e = response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase;
                    Finish(data, e);
                }
            }
            catch (Exception e) { Finish(null, e.Message); }
        }

        void Finish(byte[] data, string error)
        {
            lock (gate) { body = data ?? new byte[0]; err = error; done = true; }
        }

        public bool isDone { get { lock (gate) return done; } }
        public override bool keepWaiting { get { return !isDone; } }
        public string error { get { lock (gate) return err; } }
        public byte[] bytes { get { lock (gate) return body; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
        public void Dispose() { cancel.Cancel(); }

        public static string EscapeURL(string s) { return WebUtility.UrlEncode(s ?? ""); }
    }

    public class WWWForm
    {
        readonly StringBuilder fields = new StringBuilder();

        public void AddField(string fieldName, string value)
        {
            if (fields.Length > 0) fields.Append('&');
            fields.Append(WWW.EscapeURL(fieldName)).Append('=').Append(WWW.EscapeURL(value));
        }
        public byte[] data { get { return Encoding.UTF8.GetBytes(fields.ToString()); } }
        public Dictionary<string, string> headers { get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; } }
    }
}
