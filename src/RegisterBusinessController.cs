/*
 * Adds another business entry when clicked: it clones the add-business panel into the body panel,
 * places the clone at y -530, moves the badge selection panel down to -1030 and sets the scroll
 * content height to 1550. These are fixed values, so each click gives the new clone the same
 * position and the content the same height.
 */
using UnityEngine;
using UnityEngine.UI;

public class RegisterBusinessController : MonoBehaviour {

    public Transform registerBusinessInternalBodyPanel;
    public GameObject addBusinessPanel;

    public Transform RegisterBusinessBadgeSelectionPanel;

    public void RegisterAnotherBusinessClick()
    {
        GameObject addBusinessPanelInternal = Instantiate(addBusinessPanel);
        // Passing false keeps the clone's local position, rotation and scale as they were, rather
        // than its world placement.
        addBusinessPanelInternal.transform.SetParent(registerBusinessInternalBodyPanel, false);
        addBusinessPanelInternal.transform.localScale = Vector3.one;
        addBusinessPanelInternal.transform.right = Vector3.zero;
        addBusinessPanelInternal.transform.localPosition = new Vector3(addBusinessPanelInternal.transform.localPosition.x, -530f, addBusinessPanelInternal.transform.localPosition.z);

        RegisterBusinessBadgeSelectionPanel.localPosition = new Vector3(RegisterBusinessBadgeSelectionPanel.localPosition.x, -1030f, RegisterBusinessBadgeSelectionPanel.localPosition.z);

        RectTransform scrollContent = registerBusinessInternalBodyPanel.GetComponent<RectTransform>();
        // The height is set only when the body panel has a RectTransform.
        if(scrollContent != null)
        {
            scrollContent.sizeDelta = new Vector2(scrollContent.sizeDelta.x, 1550f);
        }
    }

}
