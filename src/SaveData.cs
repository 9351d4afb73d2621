/*
 * Keeps one small user record as JSON in a file under Application.persistentDataPath. The record
 * holds a name, a session id, birth date fields and a flag for whether the party-rules overlay was
 * closed. The record and path are static, so all SaveData components in the process share them.
 * Every public method first calls Initialize, which loads the file once; every setter then
 * rewrites the whole file straight away, while getters read from memory.
 */
using UnityEngine;
using System.IO;

public class SaveData : MonoBehaviour {

    [System.Serializable]
    public class UserData
    {
        public string username;
        public string password;
        public int passwordScheme;
        public int sessionId;
        public bool partyRules = false;
        public int userAgeMonth = 0;
        public int userAgeDay = 0;
        public int userAgeYear = 0;
    }

    /// <summary>
    /// Null means nothing has been loaded yet in this process; after Initialize it stays non-null,
    /// because Load replaces it only with a successfully parsed record.
    /// </summary>
    static UserData m_userData = null;
    static string m_filePath;

    public GameObject partyRulesOverlay;

    void Initialize()
    {
        if (string.IsNullOrEmpty(m_filePath))
        {
            m_filePath = Application.persistentDataPath + "/playerInfo.dat";
        }

        if (m_userData == null)
        {
            m_userData = new UserData();
            // Defaults are created before loading, so a missing or unparseable file still leaves a
            // usable record with partyRules false and ages 0.
            Load();
        }
    }

    void Save()
    {
        string json = JsonUtility.ToJson(m_userData);
        File.WriteAllText(m_filePath, json);
    }

    void Load()
    {
        if (File.Exists(m_filePath))
        {
            try
            {
                UserData loaded = JsonUtility.FromJson<UserData>(File.ReadAllText(m_filePath));
                if (loaded != null)
                {
                    m_userData = loaded;
                }
            }
            catch (System.Exception)
            {
            }
        }
    }

    public void CheckPartyOverlayTour()
    {
        Initialize();
        // The overlay keeps appearing until ClosePartyOverlayTour has saved true, which persists
        // across launches through the file.
        if (!m_userData.partyRules)
        {
            partyRulesOverlay.SetActive(true);
        }
    }

    public void ClosePartyOverlayTour()
    {
        Initialize();
        m_userData.partyRules = true;
        Save();
    }

    public void SaveCredentials(string username, string password, int sessionId)
    {
        Initialize();

        m_userData.username = username;
        m_userData.password = string.Empty; // never written to the file: the saved session signs in again
        m_userData.passwordScheme = 0; // Update this if ever upgrade the password scheme
        m_userData.sessionId = sessionId;
        Save();
    }

    public void SetUsername(string username)
    {
        Initialize();
        m_userData.username = username;
        Save();
    }

    public int CheckUserAge()
    {
        Initialize();
        // Returns only the year; 0 means no year has been stored yet.
        return m_userData.userAgeYear;
    }

    public void SetUserAge(int month, int day, int year)
    {
        Initialize();
        m_userData.userAgeMonth = month;
        m_userData.userAgeDay = day;
        m_userData.userAgeYear = year;
        Save();
    }

    public int GetSessionId()
    {
        Initialize();
        return m_userData.sessionId;
    }

    public void GetCredentials(out string username, out string password, out int sessionId)
    {
        Initialize();
        username = m_userData.username;
        password = m_userData.password;
        sessionId = m_userData.sessionId;
    }
}
