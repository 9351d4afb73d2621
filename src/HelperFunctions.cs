/*
 * Drives the account screens: login, session check, sign-up, forgot-password and password reset,
 * each as a form POST to the app server. Public methods bound to the UI only raise a flag, and
 * Update turns each raised flag into one coroutine on the next frame. Each coroutine posts its
 * form, waits for the reply, parses the JSON body into UserLoginMessage or StatusMessage, and then
 * shows a panel, writes a message or invokes one of the two outcome buttons. SaveDataController
 * holds the stored credentials and session id, and ForgotHelper leaves a session id in a field for
 * SubmitNewPasswordHelper to send.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class HelperFunctions : MonoBehaviour {

    /// <summary>
    /// Request flags, one per operation; each is cleared when Update starts its coroutine.
    /// </summary>
    private bool m_loginOperation;
    private bool m_createOperation;
    private bool m_forgotOperation;
    private bool m_resetPassOperation;

    //  used for login/create
    public InputField LoginUsernameInputField;
    public InputField LoginPasswordInputField;
    public InputField CreateNameInputField;
    public InputField CreateEmailInputField;
    public InputField CreatePhoneInputField;
    public InputField CreateAddressInputField;
    public InputField CreateCityInputField;
    public Dropdown CreateStateDropdown;
    public InputField CreateZipCodeInputField;
    public Text LoginErrorText;
    public Text SignUpErrorText;
    public InputField ForgotEmailInputField;
    public Text ForgotMessageText;
    public GameObject ResetPasswordPanel;
    public InputField ResetPasswordPINField;
    public InputField ResetPasswordNewPassField;
    public InputField ResetPasswordVerifyPassField;
    public Text ResetPasswordMessageText;

    //  save data
    public SaveData SaveDataController;

    //  panels
    public GameObject SplashPanel;
    public GameObject LoginPanel;
    public GameObject SignUpPanel;
    public GameObject ForgotPasswordPanel;
    public GameObject HeaderBarPanel;
    public GameObject OfflinePanel;
    public Button LoginCompletedScript;
    public Button LoginEmptyScript;

    //  session management
    [HideInInspector]
    public bool m_sessionOperation;

    /// <summary>
    /// The flags are checked in a fixed order, so several raised in the same frame all start their
    /// coroutines that frame. Each flag is cleared before its coroutine starts, so one raise yields
    /// exactly one request.
    /// </summary>
    void Update()
    {
        //  session management
        if (m_sessionOperation)
        {
            m_sessionOperation = false;
            StartCoroutine(SessionHelper());
        }

        if(m_loginOperation)
        {
            m_loginOperation = false;
            StartCoroutine(LoginHelper());
        }

        if (m_createOperation)
        {
            m_createOperation = false;
            StartCoroutine(CreateHelper());
        }

        if (m_forgotOperation)
        {
            m_forgotOperation = false;
            StartCoroutine(ForgotHelper());
        }

        if (m_resetPassOperation)
        {
            m_resetPassOperation = false;
            StartCoroutine(SubmitNewPasswordHelper());
        }
    }

    /// <summary>
    /// Prefills the login fields from saved credentials; the saved session id is read but not used
    /// here.
    /// </summary>
    public void InitializeLogin()
    {
        string username, password;
        int sessionId;
        SaveDataController.GetCredentials(out username, out password, out sessionId);
        LoginUsernameInputField.text = username;
        LoginPasswordInputField.text = password;
    }

    public void OpenURL(string url)
    {
        Application.OpenURL(url);
    }

    public void WebLogin()
    {
        m_loginOperation = true;
    }

    public void WebCreate()
    {
        m_createOperation = true;
    }

    public void WebForgot()
    {
        m_forgotOperation = true;
    }

    /// <summary>
    /// The two password fields must match before a request is queued; two empty fields count as a
    /// match and still go through.
    /// </summary>
    public void WebResetPassword()
    {
        if (ResetPasswordNewPassField.text != ResetPasswordVerifyPassField.text)
        {
            ResetPasswordMessageText.text = "Passwords do not match.";
            return;
        }

        m_resetPassOperation = true;
    }

    /// <summary>
    /// Checks the stored session id with the server: a success reply runs the login-completed
    /// button, and any other reply shows the login panel in place of the splash panel.
    /// </summary>
    public IEnumerator SessionHelper()
    {
        WWWForm form = new WWWForm();
        int playerSessionId = SaveDataController.GetSessionId();
        form.AddField("session_id", playerSessionId);

        using UnityWebRequest www = UnityWebRequest.Post("https://app-server.example/appDoublePlayV2/login/verifysession.php", form);
        // Timeout is in seconds, so a slow server gives up after 5 s.
        www.timeout = 5;

        yield return www.Send();

        // Any exception while reading or handling the reply lands in the outer catch and falls
        // back to the login panel.
        try
        {

        if (!string.IsNullOrEmpty(www.downloadHandler.text))
        {
            UserLoginMessage statusMessage;

            try
            {
                statusMessage = JsonUtility.FromJson<UserLoginMessage>(www.downloadHandler.text);
            }
            catch
            {
                // A body that is not valid JSON is handled by the empty-login button, not by the
                // login panel.
                LoginEmptyScript.onClick.Invoke();
                yield break;
            }

            if (statusMessage.success)
            {
                    LoginCompletedScript.onClick.Invoke();
            }
            else
            {
                    SplashPanel.SetActive(false);
                    LoginPanel.SetActive(true);
            }

        }
        else
        {
                SplashPanel.SetActive(false);
                LoginPanel.SetActive(true);
            }

        }
        catch {
            SplashPanel.SetActive(false);
            LoginPanel.SetActive(true);
        }
    }

    /// <summary>
    /// Posts the typed username and password; on success the credentials are saved and the
    /// login-completed button runs, otherwise the server's message or a connection message is
    /// shown.
    /// </summary>
    public IEnumerator LoginHelper()
    {
        LoginErrorText.text = string.Empty;

        // Only when both fields are empty is the request skipped; a single empty field is still
        // sent.
        if (string.IsNullOrEmpty(LoginUsernameInputField.text) && string.IsNullOrEmpty(LoginPasswordInputField.text))
        {
            LoginEmptyScript.onClick.Invoke();
        }
        else
        {

            WWWForm form = new WWWForm();
            form.AddField("username", LoginUsernameInputField.text);
            form.AddField("password", LoginPasswordInputField.text);

            using UnityWebRequest www = UnityWebRequest.Post("https://app-server.example/appDoublePlayV2/login/login.php", form);
            www.timeout = 5;

            yield return www.Send();


            if (!string.IsNullOrEmpty(www.downloadHandler.text))
            {
                UserLoginMessage loginMessage;

                try
                {
                    loginMessage = JsonUtility.FromJson<UserLoginMessage>(www.downloadHandler.text);
                }
                catch
                {
                    LoginEmptyScript.onClick.Invoke();
                    yield break;
                }


                if (loginMessage.success)
                {
                    // Stores the user name returned by the server, not the one typed, together
                    // with the typed password and the new session id.
                    SaveDataController.SaveCredentials(loginMessage.userName, LoginPasswordInputField.text, loginMessage.sessionId);
                    LoginCompletedScript.onClick.Invoke();
                }
                else
                {
                    LoginErrorText.text = loginMessage.errorMessage;
                }
            }
            else
            {
                // An empty body is reported as a connection problem.
                LoginErrorText.text = "Can't connect to server, please check internet connection";
            }
        }

    }

    /// <summary>
    /// Builds the sign-up form; the username and password come from the login fields, not from
    /// sign-up fields.
    /// </summary>
    public IEnumerator CreateHelper()
    {
        SignUpErrorText.text = string.Empty;

        string state = CreateStateDropdown.options[CreateStateDropdown.value].text;
        // Only short codes survive: a selected option reading "TX" is sent as is, while any option
        // text longer than two characters is sent as an empty state.
        if(state.Length > 2)
        {
            state = string.Empty;
        }

        WWWForm form = new WWWForm();
        form.AddField("username", LoginUsernameInputField.text);
        form.AddField("password", LoginPasswordInputField.text);
        form.AddField("name", CreateNameInputField.text);
        form.AddField("emailaddress", CreateEmailInputField.text);
        form.AddField("phone", CreatePhoneInputField.text);
        form.AddField("address", CreateAddressInputField.text);
        form.AddField("city", CreateCityInputField.text);
        form.AddField("state", state);
        form.AddField("zipcode", CreateZipCodeInputField.text);

        using UnityWebRequest www = UnityWebRequest.Post("https://app-server.example/appDoublePlayV2/create/create.php", form);
        www.timeout = 5;

        yield return www.Send();

        if (!string.IsNullOrEmpty(www.downloadHandler.text))
        {
            StatusMessage statusMessage;

            try
            {
                statusMessage = JsonUtility.FromJson<StatusMessage>(www.downloadHandler.text);
            }
            catch
            {
                LoginEmptyScript.onClick.Invoke();
                yield break;
            }

            if (statusMessage.success)
            {
                // Saves session id 0 after sign-up, since the status reply carries no session id.
                SaveDataController.SaveCredentials(LoginUsernameInputField.text, LoginPasswordInputField.text, 0);
                LoginCompletedScript.onClick.Invoke();
            }
            else
            {
                SignUpErrorText.text = statusMessage.errorMessage;
            }

        }
        else
        {
            // An empty sign-up reply goes to the empty-login button, not to the sign-up error
            // text.
            LoginEmptyScript.onClick.Invoke();
        }
    }

    /// <summary>
    /// Asks the server to start a reset for the entered email address; on success it swaps the
    /// forgot panel for the reset panel.
    /// </summary>
    public IEnumerator ForgotHelper()
    {
        ForgotMessageText.text = string.Empty;

        WWWForm form = new WWWForm();
        form.AddField("emailaddress", ForgotEmailInputField.text);

        using UnityWebRequest www = UnityWebRequest.Post("https://app-server.example/appDoublePlayV2/forgot/forgot.php", form);
        www.timeout = 5;

        yield return www.Send();

        if (!string.IsNullOrEmpty(www.downloadHandler.text))
        {
            UserLoginMessage statusMessage;

            try
            {
                statusMessage = JsonUtility.FromJson<UserLoginMessage>(www.downloadHandler.text);
            }
            catch
            {
                LoginEmptyScript.onClick.Invoke();
                yield break;
            }

            if (statusMessage.success)
            {
                // Keeps the id from this reply; the reset request sends it later, so a reset must
                // follow a successful forgot request.
                m_resetPassSessionId = statusMessage.sessionId;

                ForgotPasswordPanel.SetActive(false);
                ResetPasswordPanel.SetActive(true);
            }
            else
            {
                ForgotMessageText.text = statusMessage.errorMessage;
            }
        }
        else
        {
            LoginEmptyScript.onClick.Invoke();
        }
    }

    /// <summary>
    /// Holds 0 until ForgotHelper receives a success reply.
    /// </summary>
    private int m_resetPassSessionId;
    /// <summary>
    /// Sends the kept session id, the PIN and the new password, and reports the result only in the
    /// reset panel's message text.
    /// </summary>
    public IEnumerator SubmitNewPasswordHelper()
    {
        ResetPasswordMessageText.text = string.Empty;

        WWWForm form = new WWWForm();
        form.AddField("sessionid", m_resetPassSessionId);
        form.AddField("pin", ResetPasswordPINField.text);
        form.AddField("newpassword", ResetPasswordNewPassField.text);

        using UnityWebRequest www = UnityWebRequest.Post("https://app-server.example/appDoublePlayV2/reset/reset.php", form);
        www.timeout = 5;

        yield return www.Send();

        if (!string.IsNullOrEmpty(www.downloadHandler.text))
        {
            StatusMessage statusMessage;

            try
            {
                statusMessage = JsonUtility.FromJson<StatusMessage>(www.downloadHandler.text);
            }
            catch
            {
                ResetPasswordMessageText.text = "An error has occurred.  Please check your internet connection.";
                yield break;
            }
            

            if (statusMessage.success)
            {

                ResetPasswordMessageText.text = "Password reset successfully. Hit the back button to sign in.";
            }
            else
            {
                ResetPasswordMessageText.text = statusMessage.errorMessage;
            }
        }
        else
        {
            // An empty body is reported as a timeout.
            ResetPasswordMessageText.text = "The request has timed out.  Please try again later.";
        }
    }
}

/// <summary>
/// JsonUtility fills these public fields by matching JSON keys to field names; a missing key leaves
/// false, null or 0.
/// </summary>
[System.Serializable]
public class UserLoginMessage
{
    public bool success;
    public string errorMessage;
    public string userName;
    public int sessionId;
}

/// <summary>
/// Reply shape for sign-up and reset, which carry no user name or session id.
/// </summary>
[System.Serializable]
public class StatusMessage
{
    public bool success;
    public string errorMessage;
}
