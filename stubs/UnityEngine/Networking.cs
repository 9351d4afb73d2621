// A plain stand-in for the Unity engine's web requests: a form posted to a URL.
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
    public class UnityWebRequest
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

        public AsyncOperation Send()
        {
            return new AsyncOperation { isDone = true };
        }
    }

    public class DownloadHandler
    {
        /// <summary>The answer's body; empty when the request failed.</summary>
        public string text = "";
    }
}
