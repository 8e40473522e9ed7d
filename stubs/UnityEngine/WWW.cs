// Stand-in for the Unity engine (UnityEngine.dll): WWW, a download. Not Unity's code; only the members
// Card Slugger calls. The HTTP GET runs on a background task; the answer is taken in on the engine's
// thread, when a script (or a coroutine waiting on it) asks isDone.
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        readonly Task<Tuple<byte[], string>> answer;
        bool done;
        byte[] mBytes = new byte[0];
        string mError;

        public string url { get; private set; }

        public WWW(string url)
        {
            this.url = url;
            answer = Task.Run(() => Get(url));
        }

        static async Task<Tuple<byte[], string>> Get(string url)
        {
            try
            {
                using (HttpResponseMessage response = await client.GetAsync(url))
                {
                    byte[] body = await response.Content.ReadAsByteArrayAsync();
                    string error = response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase;
                    return Tuple.Create(body, error);
                }
            }
            catch (Exception e)
            {
                return Tuple.Create(new byte[0], e.Message);
            }
        }

        public bool isDone
        {
            get
            {
                if (!done && answer.IsCompleted)
                {
                    mBytes = answer.Result.Item1;
                    mError = answer.Result.Item2;
                    done = true;
                }
                return done;
            }
        }

        public string error { get { return isDone ? mError : null; } }
        public byte[] bytes { get { return isDone ? mBytes : new byte[0]; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }

        // A new texture from the PNG answer; null when the answer is not a PNG.
        public Texture2D texture { get { return Texture2D.FromPng(bytes); } }

        public void Dispose() { }
    }
}
