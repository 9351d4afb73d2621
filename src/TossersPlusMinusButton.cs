/*
 * Steps the number in the sibling PlayerScore text up or down by one, clamped to 0–99.
 * OnPointerDown takes the first step at once and sets mouseDown. Update then keeps calling
 * UpdateScore, which adds one more step after each quarter second held. OnPointerUp ends the
 * repeat.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TossersPlusMinusButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    [HideInInspector]
    public bool mouseDown = false;

    public bool ascending = false;

    float m_repeatDelta = 0.0f;
    private const float m_repeatDeltaInterval = 0.25f;

    private const int MinScore = 0;
    private const int MaxScore = 99;

    // Update is called once per frame
    void Update () {
	    if (mouseDown)
        { 
            UpdateScore();
        }
	}

    public void OnPointerDown(PointerEventData eventData) {
        UpdateScore();
    }
    
    public void OnPointerUp(PointerEventData eventData) {
        mouseDown = false;
    }

    void UpdateScore()
    {
        if(mouseDown)
            m_repeatDelta += Time.deltaTime;

        // On a fresh press mouseDown is still false, so the step happens immediately; later calls
        // step only after more than 0.25 s has accumulated, and the timer is zeroed after each
        // step.
        if (!mouseDown ||
            m_repeatDelta > m_repeatDeltaInterval)
        {
            Text score = transform.parent.transform.Find("PlayerScore").gameObject.GetComponent<Text>();

            int currentScore = 0;
            // Text that doesn't parse leaves currentScore at 0.
            int.TryParse(score.text, out currentScore);

            if (ascending)
            {
                if (currentScore < MaxScore)
                    ++currentScore;
            }
            else
            {
                if (currentScore > MinScore)
                    --currentScore;
            }

            score.text = currentScore.ToString();

            mouseDown = true;
            m_repeatDelta = 0.0f;
        }
    }
}
