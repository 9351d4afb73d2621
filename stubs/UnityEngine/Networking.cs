// A plain stand-in for the Unity engine's web requests: a form posted to a URL over HTTP.
using System.Net.Http;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString());
        }
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        string m_url;
        WWWForm m_form;

        /// <summary>Seconds before the request gives up; 0 waits as long as it takes.</summary>
        public int timeout;

        public DownloadHandler downloadHandler = new DownloadHandler();

        public static UnityWebRequest Post(string url, WWWForm form)
        {
            return new UnityWebRequest { m_url = url, m_form = form };
        }

        /// <summary>
        /// Posts the form and waits for the answer. APP_SERVER_URL, when set, stands for the
        /// scheme, host and port the URL names.
        /// </summary>
        public AsyncOperation Send()
        {
            string server = Environment.GetEnvironmentVariable("APP_SERVER_URL");
            Uri url = new Uri(m_url);
            if (!string.IsNullOrEmpty(server))
                url = new Uri(new Uri(server), url.PathAndQuery);
            try
            {
                using HttpClient client = new HttpClient();
                if (timeout > 0)
                    client.Timeout = TimeSpan.FromSeconds(timeout);
                using HttpResponseMessage response = client.PostAsync(url, new FormUrlEncodedContent(m_form.fields)).Result;
                if (response.IsSuccessStatusCode)
                    downloadHandler.text = response.Content.ReadAsStringAsync().Result;
            }
            catch (AggregateException)
            {
            }
            return new AsyncOperation { isDone = true };
        }

        /// <summary>Nothing native to release here: Send's client and answer are already closed.</summary>
        public void Dispose()
        {
        }
    }

    public class DownloadHandler
    {
        /// <summary>The answer's body; empty when the request failed.</summary>
        public string text = "";
    }
}
