using UnityEngine;
using UnityEngine.UI;

public class TossersBack : MonoBehaviour {
    public Button TossersBackButton;

	// Use this for initialization
	void Start () {
        TossersBackButton.onClick.AddListener(ClickButton);
    }
    #region Button Actions

    /// <summary>
    /// The only action wired up here is a log line.
    /// </summary>
    void ClickButton(){
        Debug.Log("Button clicked");
    }
    #endregion
	// Update is called once per frame
	void Update () {	
	}
}
