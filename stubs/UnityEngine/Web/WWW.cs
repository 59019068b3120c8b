// Stand-in for the Unity engine: WWW (the old web class; yieldable until the transfer is done).
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly HttpCall call;
        Texture2D tex;

        public WWW(string url) : this(url, null, null)
        {
        }

        public WWW(string url, byte[] postData) : this(url, postData, null)
        {
        }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            string type = postData != null ? "application/x-www-form-urlencoded" : null;
            call = HttpCall.Start(url, postData != null ? "POST" : "GET", postData, type, headers, 0);
        }

        public string url { get; private set; }

        public bool isDone
        {
            get { return call.isDone; }
        }

        public override bool keepWaiting
        {
            get { return !call.isDone; }
        }

        public string error
        {
            get { return call.isDone ? call.error : null; }
        }

        public byte[] bytes
        {
            get { return call.isDone ? call.body : new byte[0]; }
        }

        public string text
        {
            get { return call.isDone ? Encoding.UTF8.GetString(call.body) : ""; }
        }

        // A blank texture the size of the downloaded PNG (8x8 when the data is not one).
        public Texture2D texture
        {
            get
            {
                if (tex == null)
                {
                    tex = new Texture2D(8, 8);
                    tex.LoadImage(bytes);
                }
                return tex;
            }
        }

        public void Dispose()
        {
        }
    }
}
