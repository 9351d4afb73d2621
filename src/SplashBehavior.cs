/*
 * Waits one second of frames, then initializes login once. If SaveData reports a session id above
 * zero, it flags HelperFunctions for a session operation; otherwise it swaps the splash panel for
 * the login panel.
 */
using UnityEngine;

public class SplashBehavior : MonoBehaviour {
    public SaveData SaveDataController;
    public HelperFunctions HelperFunctionController;

    public GameObject SplashPanel;
    public GameObject LoginPanel;
    private float m_timeout = 1.0f;

    void Update() {
        if (m_timeout > 0f) {
            m_timeout -= Time.deltaTime;
            if (m_timeout <= 0f) {
                HelperFunctionController.InitializeLogin();
                if (SaveDataController.GetSessionId() > 0) {
                    HelperFunctionController.m_sessionOperation = true;
                }
                else {
                    SplashPanel.SetActive(false);
                    LoginPanel.SetActive(true);
                }
            }
        }
    }
}
