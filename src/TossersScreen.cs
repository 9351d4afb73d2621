/*
 * Runs the player setup and score screen. Start builds twelve name-entry rows and twelve score
 * rows: the first of each is the template and the rest are clones stacked 100 units apart. When
 * the index of the ScrollRectSnap on NumPlayersPanel changes, Update shows index + 2 rows of each
 * list and resizes both parent panels to fit. The header and Next/Game buttons switch which tab
 * label is black, and Next copies entered names into the score rows. ResetPlayers clears
 * everything and returns to the header tab.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts;
using UnityEngine.EventSystems;

public class TossersScreen : MonoBehaviour {
    /// <summary>
    /// Found on NumPlayersPanel in Start; its index 0 means MinPlayers players.
    /// </summary>
    ScrollRectSnap TossersController;

    public Button TossersHeaderButton;
    public Button NextButton;
    public Button GameButton;

    /// <summary>
    /// Row 0 is the template; the loops below run to MaxPlayers, so they touch indices 0 to 11.
    /// </summary>
    GameObject[] TossersPlayerInfoArray;
    GameObject[] TossersGameInfoArray;

    public Transform TossersPlayerParentPanel;
    public Transform TossersGameParentPanel;
    public Transform QuestionDialogOverlayPanel;
    public Transform TossersPlayersTextPanel;

    public GameObject TossersPlayerInfo;
    public GameObject TossersGameInfo;

    public GameObject NumPlayersPanel;

    const int MinPlayers = 2;
    const int MaxPlayers = 12;

    /// <summary>
    /// Starts at -1 so the first Update applies the row count.
    /// </summary>
    private int previousIndex = -1;

    void Start () {
        TossersController = NumPlayersPanel.GetComponent<ScrollRectSnap>();
        TossersHeaderButton.onClick.AddListener(TossersHeaderButtonClick);
        NextButton.onClick.AddListener(NextButtonClick);
        // The Game tab and the Next button share one handler.
        GameButton.onClick.AddListener(NextButtonClick);

        TossersPlayerInfoArray = new GameObject[13];
        TossersGameInfoArray = new GameObject[13];

        TossersPlayerInfoArray[0] = TossersPlayerInfo;
        TossersGameInfoArray[0] = TossersGameInfo;

        // The template row's button is wired here; the loop wires each clone.
        Button playerFieldButton = TossersPlayerInfo.transform.Find("PlayerFieldButton").GetComponent<Button>();
        playerFieldButton.onClick.AddListener(TossersPlayerButtonClickHandler);

        // Eleven clones: loop step i makes row i + 1 at y = -(i + 1) × 100 with default name
        // "Player i + 2". For example, i = 0 gives row 1 at -100 named "Player 2".
        for (int i = 0; i < MaxPlayers - 1; ++i) {
            // Instantiate and position local object
            GameObject playerInfoLocal = GameObject.Instantiate(TossersPlayerInfo);
            playerInfoLocal.transform.SetParent(TossersPlayerParentPanel, false);
            playerInfoLocal.transform.localScale = Vector3.one;
            playerInfoLocal.transform.right = Vector3.zero;
            playerInfoLocal.transform.localPosition = new Vector3(0, (i + 1) * -100f, 0);
            TossersPlayerInfoArray[i+1] = playerInfoLocal;

            // In name rows, PlayerField holds an InputField whose Placeholder child shows the
            // default name.
            Text playerFieldPlaceholder = playerInfoLocal.transform.Find("PlayerField").transform.Find("Placeholder").GetComponent<Text>();
            Button playerFieldButtonLocal = playerInfoLocal.transform.Find("PlayerFieldButton").GetComponent<Button>();

            playerFieldPlaceholder.text = "Player " + (i + 2);
            playerFieldButtonLocal.onClick.AddListener(TossersPlayerButtonClickHandler);           

            // Instantiate and position local game object
            GameObject gameInfoLocal = GameObject.Instantiate(TossersGameInfo);
            gameInfoLocal.transform.SetParent(TossersGameParentPanel, false);
            gameInfoLocal.transform.localScale = Vector3.one;
            gameInfoLocal.transform.right = Vector3.zero;
            gameInfoLocal.transform.localPosition = new Vector3(0, (i + 1) * -100f, 0);
            TossersGameInfoArray[i+1] = gameInfoLocal;

            // In score rows, PlayerField is a plain Text label.
            Text gameFieldText = gameInfoLocal.transform.Find("PlayerField").GetComponent<Text>();
            gameFieldText.text = "Player " + (i + 2);
        }
    }

    void Update()
    {
        // Only doing this on side scroll change because its a little glitchy
        if(TossersController.currentAutoScrollIndex != previousIndex)
        {
            // Rows below index + MinPlayers are shown. For example, index 3 means five players:
            // rows 0–4 are active and both panels become 500 units tall, matching the 100-unit row
            // spacing.
            for(int i = 0; i < MaxPlayers; ++i)
            {
                TossersPlayerInfoArray[i].SetActive(TossersController.currentAutoScrollIndex + MinPlayers > i);
                TossersGameInfoArray[i].SetActive(TossersController.currentAutoScrollIndex + MinPlayers > i);
            }

            RectTransform rectTransformPlayer = TossersPlayerParentPanel.GetComponent<RectTransform>();
            if(rectTransformPlayer != null)
                rectTransformPlayer.sizeDelta = new Vector2(rectTransformPlayer.sizeDelta.x, (TossersController.currentAutoScrollIndex + MinPlayers) * 100);
            RectTransform rectTransformGame = TossersGameParentPanel.GetComponent<RectTransform>();
            if (rectTransformGame != null)
                rectTransformGame.sizeDelta = new Vector2(rectTransformGame.sizeDelta.x, (TossersController.currentAutoScrollIndex + MinPlayers) * 100);

            // Remembered so later frames skip this work until the scroller centers a different
            // button.
            previousIndex = TossersController.currentAutoScrollIndex;
        }
    }

    /// <summary>
    /// Clears every name and score label and sets each score back to "0". It then shows the
    /// player-count scroller again and applies the header tab, which now picks the shorter layout
    /// because that panel is active.
    /// </summary>
    public void ResetPlayers()
    {
        for (int i = 0; i < MaxPlayers; ++i)
        {
            GameObject playerObject = TossersPlayerInfoArray[i];
            InputField playerInputField = playerObject.transform.Find("PlayerField").GetComponent<InputField>();
            playerInputField.text = string.Empty;

            GameObject gameInfoObject = TossersGameInfoArray[i];
            Text gameText = gameInfoObject.transform.Find("PlayerField").GetComponent<Text>();
            gameText.text = string.Empty;
            Text gameScore = gameInfoObject.transform.Find("PlayerScore").GetComponent<Text>();
            gameScore.text = "0";
        }

        NumPlayersPanel.SetActive(true);

        TossersHeaderButtonClick();
    }

    /// <summary>
    /// Shows the question overlay only once NumPlayersPanel has been hidden.
    /// </summary>
    public void CheckActiveTossersGame()
    {
        if (NumPlayersPanel.activeSelf){ return; }

        QuestionDialogOverlayPanel.gameObject.SetActive(true);
    }

    void TossersPlayerButtonClickHandler()
    {
        // Depends on the clicked button being the EventSystem's selected object; its parent row is
        // searched for the PlayerField input, which then receives focus.
        InputField playerField = EventSystem.current.currentSelectedGameObject.transform.parent.transform.Find("PlayerField").GetComponent<InputField>();
        playerField.ActivateInputField();
    }

    void TossersHeaderButtonClick()
    {
        // The active tab label turns black and the other turns light gray (0.78 in each channel).
        TossersHeaderButton.transform.Find("Text").GetComponent<Text>().color = Color.black;
        GameButton.transform.Find("Text").GetComponent<Text>().color = new Color(0.78f,
                                                                                  0.78f,
                                                                                  0.78f,
                                                                                  1);

        RectTransform rectTransform = TossersPlayersTextPanel.transform.GetComponent<RectTransform>();
        // While the player-count panel is visible, the name list's top anchor drops to 60% of its
        // parent's height; otherwise it reaches the top.
        if (NumPlayersPanel.activeSelf)
        {
            rectTransform.anchorMax = new Vector2(1.0f, 0.6f);
        }
        else
        {
            rectTransform.anchorMax = new Vector2(1.0f, 1.0f);
        }
        TossersPlayersTextPanel.transform.localPosition = new Vector3(TossersPlayersTextPanel.transform.localPosition.x,
                                                                      0,
                                                                      TossersPlayersTextPanel.transform.localPosition.z);
        // Zeroing both vertical offsets puts the panel's top and bottom edges exactly on its
        // anchors.
        rectTransform.offsetMin = new Vector2(rectTransform.offsetMin.x, 0);
        rectTransform.offsetMax = new Vector2(rectTransform.offsetMax.x, 0);
    }

    void NextButtonClick()
    {
        TossersHeaderButton.transform.Find("Text").GetComponent<Text>().color = new Color(0.78f,
                                                                                          0.78f,
                                                                                          0.78f,
                                                                                          1);
        GameButton.transform.Find("Text").GetComponent<Text>().color = Color.black;

        // All twelve rows are copied, whether shown or not. A blank name becomes "Player i + 1",
        // which matches the clones' placeholders; for example, row 1 reads "Player 2".
        for (int i = 0; i < MaxPlayers; ++i)
        {
            GameObject playerObject = TossersPlayerInfoArray[i];
            InputField playerInputField = playerObject.transform.Find("PlayerField").GetComponent<InputField>();

            GameObject gameInfoObject = TossersGameInfoArray[i];
            Text gameText = gameInfoObject.transform.Find("PlayerField").GetComponent<Text>();

            if (!string.IsNullOrEmpty(playerInputField.text))
            {
                gameText.text = playerInputField.text;
            }
            else
            {
                gameText.text = "Player " + (i + 1);
            }
        }
    }
}
