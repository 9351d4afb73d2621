/*
 * Fills a body panel with ten copies of a location-card prefab at Start. The cards are stacked
 * downward 150 units apart starting at -150, and each card's color panel and texts get the same
 * fixed values. The body's height is then set to 11 × 150 = 1650, which covers the lowest card at
 * -1500.
 */
using UnityEngine;
using UnityEngine.UI;

public class TravelHomeScript : MonoBehaviour {
    public Transform travelHomeInternalBodyPanel;
    public GameObject travelLocationPanel;

	// Use this for initialization
	void Start () {
        for (int i = 0; i < 10; ++i)
        {
            GameObject myObject = GameObject.Instantiate(travelLocationPanel);
            myObject.transform.SetParent(travelHomeInternalBodyPanel, false);
            myObject.transform.localScale = Vector3.one;
            myObject.transform.right = Vector3.zero;
            // Only y changes; x and z keep the prefab's values, e.g. i = 0 gives -150 and i = 9
            // gives -1500.
            myObject.transform.localPosition = new Vector3(myObject.transform.localPosition.x, (i + 1) * -150.0f, myObject.transform.localPosition.z);

            // Each child is looked up by name, so the prefab must contain all seven.
            Image colorPanel = myObject.transform.Find("ColorPanel").gameObject.GetComponent<Image>();
            Text companyText = myObject.transform.Find("CompanyText").gameObject.GetComponent<Text>();
            Text tokenText = myObject.transform.Find("TokenText").gameObject.GetComponent<Text>();
            Text distanceText = myObject.transform.Find("DistanceText").gameObject.GetComponent<Text>();
            Text timeText = myObject.transform.Find("TimeText").gameObject.GetComponent<Text>();
            Text nameText = myObject.transform.Find("NameText").gameObject.GetComponent<Text>();
            Text tminusText = myObject.transform.Find("TMinusText").gameObject.GetComponent<Text>();

            colorPanel.color = new Color(255,0,0,255);
            companyText.text = "Example Co";
            tokenText.text = "Tokens: 100";
            distanceText.text = "Distance: 30mi";
            timeText.text = "1:54AM";
            nameText.text = "VACANT";
            tminusText.text = "T-3:00";
        }

        RectTransform rectTransform = travelHomeInternalBodyPanel.GetComponent<RectTransform>();
        if (rectTransform != null)
        {
            rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, (11 * 150));
        }
    }

	// Update is called once per frame
	void Update () {
	
	}
}
