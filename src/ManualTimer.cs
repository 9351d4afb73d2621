/*
 * Lays out the ad buttons side by side on the first frame and runs the scroll-timer flow. When the
 * timer panel becomes visible its ScrollRectSnap is reset; when that snap reports an auto-scroll
 * end, the panels are swapped and the phone vibrates. Vibration uses Vibration.Vibrate where a
 * vibrator is reported, otherwise a timer that calls Handheld.Vibrate every frame for two seconds.
 */
using Assets.Scripts;
using UnityEngine;
using UnityEngine.UI;

public class ManualTimer : MonoBehaviour {

    public Button[] AdButtons;
    public GameObject AdPanel;

    public GameObject ScrollTimerPanel;
    public GameObject ScrollTimerController;

    public GameObject ScrollTimerPanelToHide;
    public GameObject ScrollTimerPanelToShow;

    private bool m_isVisible;
    private bool m_initialize;

    /// <summary>
    /// Seconds of fallback vibration left; Update counts it down by the frame time.
    /// </summary>
    private float vibrateTimer;

    void Update()
    {
        if (vibrateTimer > 0)
        {
            vibrateTimer -= Time.deltaTime;
            Handheld.Vibrate();
        }

        if (!m_initialize)
        {
            RectTransform scrollAreaRectTransform = AdPanel.GetComponent<RectTransform>();

            // Each button takes the ad panel's full size and sits one panel width further right;
            // with a width of 1080, button 2 lands at x 2160.
            for (int i = 0; i < AdButtons.Length; i++)
            {
                RectTransform thisRect = AdButtons[i].GetComponent<RectTransform>();
                thisRect.sizeDelta = new Vector2(scrollAreaRectTransform.rect.width, scrollAreaRectTransform.rect.height);
                thisRect.anchoredPosition = new Vector2(scrollAreaRectTransform.rect.width * i, thisRect.anchoredPosition.y);
                thisRect.transform.localScale = Vector3.one;
                thisRect.transform.right = Vector3.zero;
            }

            m_initialize = true;
        }

        // m_isVisible keeps the last seen active state, so the reset runs only on the change from
        // hidden to shown.
        if (ScrollTimerPanel.activeSelf != m_isVisible)
        {
            if (ScrollTimerPanel.activeSelf)
            {
                ScrollRectSnap scrollRectSnap = ScrollTimerController.GetComponent<ScrollRectSnap>();
                scrollRectSnap.panel.gameObject.SetActive(true);
                scrollRectSnap.Reset();
            }

            m_isVisible = ScrollTimerPanel.activeSelf;
        }

        if (ScrollTimerPanel.activeSelf)
        {
            ScrollRectSnap scrollRectSnap = ScrollTimerController.GetComponent<ScrollRectSnap>();
            if (scrollRectSnap.autoScroll && scrollRectSnap.autoScrollEndSignal && !scrollRectSnap.autoScrollEndHandled)
            {
                ScrollTimerPanelToHide.SetActive(false);
                ScrollTimerPanelToShow.SetActive(true);

                // Marks this end signal as handled so the swap and vibration run once per signal.
                scrollRectSnap.autoScrollEndHandled = true;

                if (Vibration.HasVibrator())
                {
                    Vibration.Vibrate(2000);
                    
                }
                else
                {
                    vibrateTimer = 2;
                }

            }
        }
    }

}
