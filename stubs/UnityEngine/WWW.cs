// Stand-in for Unity's engine: WWW and WWWForm over real HTTP (HttpClient).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString());
        }
    }

    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(60) };

        readonly Task task;
        string textValue = "";
        string errorValue;
        byte[] bytesValue = new byte[0];
        volatile bool done;

        public readonly string url;

        public WWW(string url) : this(url, (WWWForm)null)
        {
        }

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            task = Fetch(url, form);
            PlayerLoop.TrackRequest(task);
        }

        async Task Fetch(string address, WWWForm form)
        {
            try
            {
                HttpResponseMessage response = form == null
                    ? await client.GetAsync(address).ConfigureAwait(false)
                    : await client.PostAsync(address, new FormUrlEncodedContent(form.fields)).ConfigureAwait(false);
                bytesValue = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                textValue = System.Text.Encoding.UTF8.GetString(bytesValue);
                if (!response.IsSuccessStatusCode)
                {
                    errorValue = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                errorValue = e.InnerException != null ? e.InnerException.Message : e.Message;
            }
            done = true;
        }

        public bool isDone
        {
            get { return done; }
        }

        public string error
        {
            get { return done ? errorValue : null; }
        }

        public string text
        {
            get { return done ? textValue : ""; }
        }

        public byte[] bytes
        {
            get { return bytesValue; }
        }

        public float progress
        {
            // Only 0 or 1, unlike Unity, which reports the fraction downloaded so far.
            get { return done ? 1f : 0f; }
        }

        public static string EscapeURL(string s)
        {
            return Uri.EscapeDataString(s ?? "").Replace("%20", "+");
        }

        /// <summary>
        /// Leaves the request running, unlike Unity, which aborts it.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
