/*
 * Builds each scene's objects with Make, Add, Label and Btn, and wires the scripts' fields and
 * button listeners in code. Loading holds a single script. App calls five builders whose root
 * objects follow one another in that order, so Loop.All and the host's NAME#K lookups see them in
 * build order. Objects start active unless marked otherwise, and anything made without a parent
 * becomes a root. Templates made with Prefab are taken out of the scene and live on only in script
 * fields.
 */
using Assets.Scripts;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The app's two scenes as the engine's editor would hold them: objects named after the fields
/// that hold them, each script's fields wired, and the buttons wired to the scripts' public calls.
/// </summary>
static class Scenes
{
    /// <summary>
    /// Split on spaces into dropdown options after the "State" placeholder, so a code's index is
    /// its position here plus one.
    /// </summary>
    const string States = "AL AK AZ AR CA CO CT DE FL GA HI ID IL IN IA KS KY LA ME MD MA MI MN MS MO MT NE NV NH NJ NM NY NC ND OH OK OR PA RI SC SD TN TX UT VT VA WA WV WI WY";

    /// <summary>
    /// Scene 0 has one object, named after its only script.
    /// </summary>
    public static void Loading()
    {
        Add<LoadingScene>("LoadingScene");
    }

    public static void App()
    {
        Accounts();
        Rules();
        Tossers();
        Timer();
        BusinessAndTravel();
    }

    static void Accounts()
    {
        SaveData save = Add<SaveData>("SaveData");
        HelperFunctions helper = Add<HelperFunctions>("HelperFunctions");
        SplashBehavior splash = Add<SplashBehavior>("SplashBehavior");
        // A chained assignment, so SplashBehavior and HelperFunctions share one SaveData.
        splash.SaveDataController = helper.SaveDataController = save;
        splash.HelperFunctionController = helper;

        // The array collects the five account panels so Leave can hide them all. Only SplashPanel
        // starts active, and the chained assignments give the splash and login panels to both
        // scripts.
        GameObject[] accountPanels =
        {
            helper.SplashPanel = splash.SplashPanel = Make("SplashPanel"),
            helper.LoginPanel = splash.LoginPanel = Make("LoginPanel", active: false),
            helper.SignUpPanel = Make("SignUpPanel", active: false),
            helper.ForgotPasswordPanel = Make("ForgotPasswordPanel", active: false),
            helper.ResetPasswordPanel = Make("ResetPasswordPanel", active: false),
        };
        helper.HeaderBarPanel = Make("HeaderBarPanel", active: false);
        helper.OfflinePanel = Make("OfflinePanel", active: false);
        // Root buttons whose clicks hide every account panel, then show the header bar or the
        // offline panel.
        helper.LoginCompletedScript = Btn("LoginCompletedScript", null, () => Leave(accountPanels, helper.HeaderBarPanel));
        helper.LoginEmptyScript = Btn("LoginEmptyScript", null, () => Leave(accountPanels, helper.OfflinePanel));

        Transform login = helper.LoginPanel.transform;
        helper.LoginUsernameInputField = Add<InputField>("LoginUsernameInputField", login);
        helper.LoginPasswordInputField = Add<InputField>("LoginPasswordInputField", login);
        helper.LoginErrorText = Label("LoginErrorText", login, "");
        // A method group as the listener, so WebLogin must take no arguments.
        Btn("LoginButton", login, helper.WebLogin);
        // These buttons only activate a panel and leave the login panel active beneath it.
        Btn("SignUpButton", login, () => helper.SignUpPanel.SetActive(true));
        Btn("ForgotButton", login, () => helper.ForgotPasswordPanel.SetActive(true));
        Btn("WebsiteButton", login, () => helper.OpenURL("https://app-server.example/"));

        Transform signUp = helper.SignUpPanel.transform;
        helper.CreateNameInputField = Add<InputField>("CreateNameInputField", signUp);
        helper.CreateEmailInputField = Add<InputField>("CreateEmailInputField", signUp);
        helper.CreatePhoneInputField = Add<InputField>("CreatePhoneInputField", signUp);
        helper.CreateAddressInputField = Add<InputField>("CreateAddressInputField", signUp);
        helper.CreateCityInputField = Add<InputField>("CreateCityInputField", signUp);
        helper.CreateStateDropdown = Add<Dropdown>("CreateStateDropdown", signUp);
        // Index 0 is the placeholder, so CA, the fifth code, is option 5.
        helper.CreateStateDropdown.options.Add(new Dropdown.OptionData("State"));
        foreach (string state in States.Split(' '))
            helper.CreateStateDropdown.options.Add(new Dropdown.OptionData(state));
        helper.CreateZipCodeInputField = Add<InputField>("CreateZipCodeInputField", signUp);
        helper.SignUpErrorText = Label("SignUpErrorText", signUp, "");
        Btn("CreateButton", signUp, helper.WebCreate);

        Transform forgot = helper.ForgotPasswordPanel.transform;
        helper.ForgotEmailInputField = Add<InputField>("ForgotEmailInputField", forgot);
        helper.ForgotMessageText = Label("ForgotMessageText", forgot, "");
        Btn("SendButton", forgot, helper.WebForgot);

        Transform reset = helper.ResetPasswordPanel.transform;
        helper.ResetPasswordPINField = Add<InputField>("ResetPasswordPINField", reset);
        helper.ResetPasswordNewPassField = Add<InputField>("ResetPasswordNewPassField", reset);
        helper.ResetPasswordVerifyPassField = Add<InputField>("ResetPasswordVerifyPassField", reset);
        helper.ResetPasswordMessageText = Label("ResetPasswordMessageText", reset, "");
        Btn("ResetButton", reset, helper.WebResetPassword);

        // Starts hidden, and its close button is its own child, so that button is reachable only
        // while the overlay is shown.
        save.partyRulesOverlay = Make("partyRulesOverlay", active: false);
        Btn("PartyRulesButton", null, save.CheckPartyOverlayTour);
        // The overlay is hidden before ClosePartyOverlayTour runs.
        Btn("CloseOverlayButton", save.partyRulesOverlay.transform, () =>
        {
            save.partyRulesOverlay.SetActive(false);
            save.ClosePartyOverlayTour();
        });
    }

    static void Leave(GameObject[] accountPanels, GameObject next)
    {
        foreach (GameObject panel in accountPanels)
            panel.SetActive(false);
        next.SetActive(true);
    }

    static void Rules()
    {
        RulesSet rules = Add<RulesSet>("RulesSet");
        Transform panel = Make("RulesPanel").transform;
        rules.HeaderText = Label("HeaderText", panel, "");
        rules.RulesText = Label("RulesText", panel, "");
        rules.listenButton = Btn("listenButton", panel, rules.ListenAudioClick);
        rules.watchButton = Btn("watchButton", panel, rules.WatchVideoClick);
        for (int i = 0; i < 10; ++i)
        {
            // A copy for each pass: capturing i itself would leave every button calling
            // SetRules(10) once the loop ends.
            int index = i;
            Btn("RulesButton" + i, panel, () => rules.SetRules(index));
        }
    }

    static void Tossers()
    {
        // Null until it is assigned below. The Yes and back listeners capture the variable, so
        // they reach the script once it exists, and clicks only come after the build.
        TossersScreen tossers = null;
        Transform panel = Make("TossersPanel").transform;
        GameObject numPlayers = Make("NumPlayersPanel", panel);
        // A ScrollRectSnap that clones its template button; it never gets a fixed bttn array the
        // way the timer's does.
        ScrollRectSnap picker = numPlayers.AddComponent<ScrollRectSnap>();
        picker.panel = Make("panel", numPlayers.transform).transform;
        picker.center = Make("center", numPlayers.transform).transform;
        // Buttons 2 to 12, 200 apart: the template is 2, and its ten clones are named 3 onward.
        picker.DynamicButton = Btn("2", picker.panel);
        picker.DynamicCountStart = 2;
        picker.BttnCount = 11;
        picker.buttonDistance = 200;

        Button header = Btn("TossersHeaderButton", panel);
        Button game = Btn("GameButton", panel);
        // Next only hides the count picker.
        Button next = Btn("NextButton", panel, () => numPlayers.SetActive(false));

        Transform textPanel = Make("TossersPlayersTextPanel", panel).transform;
        Transform playerParent = Make("TossersPlayerParentPanel", textPanel).transform;
        GameObject playerInfo = Make("TossersPlayerInfo", playerParent);
        // The player row's PlayerField is an InputField with a "Placeholder" Text child reading
        // "Player 1".
        Label("Placeholder", Add<InputField>("PlayerField", playerInfo.transform).transform, "Player 1");
        Btn("PlayerFieldButton", playerInfo.transform);

        Transform gameParent = Make("TossersGameParentPanel", panel).transform;
        GameObject gameInfo = Make("TossersGameInfo", gameParent);
        // The game row's PlayerField is a Text, so as built "PlayerField" finds the InputField
        // first and "PlayerField#2" finds this label.
        Label("PlayerField", gameInfo.transform, "Player 1");
        Label("PlayerScore", gameInfo.transform, "0");
        // Each gets a TossersPlusMinusButton, and only the plus one has ascending set to true.
        Btn("PlusButton", gameInfo.transform).gameObject.AddComponent<TossersPlusMinusButton>().ascending = true;
        Btn("MinusButton", gameInfo.transform).gameObject.AddComponent<TossersPlusMinusButton>().ascending = false;

        GameObject dialog = Make("QuestionDialogOverlayPanel", panel, active: false);
        Btn("YesButton", dialog.transform, () =>
        {
            tossers.ResetPlayers();
            dialog.SetActive(false);
        });
        Btn("NoButton", dialog.transform, () => dialog.SetActive(false));

        // TossersBack holds the back button, whose click asks TossersScreen to check for an active
        // game.
        Add<TossersBack>("TossersBack").TossersBackButton = Btn("TossersBackButton", panel, () => tossers.CheckActiveTossersGame());

        // Added after the picker and TossersBack, so within a frame it gets Start after them:
        // Loop.Frame runs scripts in scene order.
        tossers = Add<TossersScreen>("TossersScreen");
        tossers.TossersHeaderButton = header;
        tossers.NextButton = next;
        tossers.GameButton = game;
        tossers.TossersPlayerParentPanel = playerParent;
        tossers.TossersGameParentPanel = gameParent;
        tossers.QuestionDialogOverlayPanel = dialog.transform;
        tossers.TossersPlayersTextPanel = textPanel;
        tossers.TossersPlayerInfo = playerInfo;
        tossers.TossersGameInfo = gameInfo;
        tossers.NumPlayersPanel = numPlayers;
    }

    static void Timer()
    {
        ManualTimer timer = Add<ManualTimer>("ManualTimer");
        // Three buttons, all named AdButton, reachable as AdButton#1 to #3.
        timer.AdPanel = Make("AdPanel", width: 300, height: 100);
        timer.AdButtons = new[] { Btn("AdButton", timer.AdPanel.transform), Btn("AdButton", timer.AdPanel.transform), Btn("AdButton", timer.AdPanel.transform) };

        // One object serves as both ScrollTimerPanel and ScrollTimerPanelToHide. It stays hidden
        // until StartTimerButton shows it.
        GameObject timerPanel = timer.ScrollTimerPanel = timer.ScrollTimerPanelToHide = Make("ScrollTimerPanel", active: false);
        timer.ScrollTimerPanelToShow = Make("ScrollTimerPanelToShow", active: false);
        Btn("StartTimerButton", null, () => timerPanel.SetActive(true));

        timer.ScrollTimerController = Make("ScrollTimerController", timerPanel.transform);
        ScrollRectSnap scroller = timer.ScrollTimerController.AddComponent<ScrollRectSnap>();
        scroller.panel = Make("panel", timer.ScrollTimerController.transform).transform;
        scroller.center = Make("center", timer.ScrollTimerController.transform).transform;
        // Buttons labelled 5 down to 1, held in bttn in that order.
        scroller.bttn = new[] { "5", "4", "3", "2", "1" }.Select(name => Btn(name, scroller.panel)).ToArray();
        scroller.buttonDistance = 200;
        scroller.autoScroll = true;
        scroller.stopWhenEndAutoScroll = true;
        scroller.autoScrollVibrateNearEnd = true;
        // The display panel and its "text" label sit in the timer panel, with prefix set for the
        // label's text.
        scroller.displayPanel = timerPanel.transform;
        scroller.prefix = "Time left: ";
        scroller.text = Label("text", timerPanel.transform, "");

        Btn("PauseButton", timerPanel.transform, () => scroller.SetPause(true));
        Btn("ResumeButton", timerPanel.transform, () => scroller.SetPause(false));
        Btn("RestartButton", timerPanel.transform, scroller.Reset);
    }

    static void BusinessAndTravel()
    {
        RegisterBusinessController business = Add<RegisterBusinessController>("RegisterBusinessController");
        // A 600 by 1050 body. addBusinessPanel fills y from -30 to -530, and the badge panel
        // starts at -530, right below it.
        business.registerBusinessInternalBodyPanel = Make("registerBusinessInternalBodyPanel", width: 600, height: 1050).transform;
        Make("addBusinessPanel", business.registerBusinessInternalBodyPanel, y: -30, width: 600, height: 500);
        business.RegisterBusinessBadgeSelectionPanel = Make("RegisterBusinessBadgeSelectionPanel", business.registerBusinessInternalBodyPanel, y: -530, width: 600, height: 500).transform;
        // A second addBusinessPanel becomes the template. Being out of the scene, it is never
        // found by name, so "addBusinessPanel" always means the one in the body.
        business.addBusinessPanel = Prefab(Make("addBusinessPanel", width: 600, height: 500));
        Btn("RegisterAnotherBusinessButton", null, business.RegisterAnotherBusinessClick);

        TravelHomeScript travel = Add<TravelHomeScript>("TravelHomeScript");
        travel.travelHomeInternalBodyPanel = Make("travelHomeInternalBodyPanel", width: 600).transform;
        // The row template holds a ColorPanel Image and six empty labels, and Prefab takes it out
        // of the scene.
        GameObject row = Make("travelLocationPanel", width: 600, height: 140);
        Add<Image>("ColorPanel", row.transform);
        foreach (string name in new[] { "CompanyText", "TokenText", "DistanceText", "TimeText", "NameText", "TMinusText" })
            Label(name, row.transform, "");
        travel.travelLocationPanel = Prefab(row);
    }

    /// <summary>
    /// Once out of the roots, the object is not listed, not updated by frames, and not marked
    /// destroyed when a scene loads.
    /// </summary>
    static GameObject Prefab(GameObject gameObject)
    {
        Loop.MakePrefab(gameObject);
        return gameObject;
    }

    /// <summary>
    /// A null parent leaves the object a root, as the GameObject constructor registered it.
    /// Position and size are set after parenting, and x is always 0.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, bool active = true, float y = 0, float width = 0, float height = 0)
    {
        GameObject gameObject = new GameObject(name);
        if (parent != null)
            gameObject.transform.SetParent(parent, false);
        // With worldPositionStays false, the local position is taken as given, relative to the new
        // parent.
        gameObject.transform.anchoredPosition = new Vector2(0, y);
        gameObject.transform.sizeDelta = new Vector2(width, height);
        gameObject.SetActive(active);
        return gameObject;
    }

    /// <summary>
    /// The new() constraint matches AddComponent's.
    /// </summary>
    static T Add<T>(string name, Transform parent = null) where T : Component, new()
    {
        return Make(name, parent).AddComponent<T>();
    }

    static Text Label(string name, Transform parent, string text)
    {
        Text label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    /// <summary>A button with its "Text" label, and the call the scene wires to its onClick.</summary>
    static Button Btn(string name, Transform parent, Action onClick = null)
    {
        Button button = Add<Button>(name, parent);
        // Every button gets a child named "Text" showing its own name, so "Text" alone matches
        // many objects.
        Label("Text", button.transform, name);
        if (onClick != null)
            button.onClick.AddListener(onClick);
        return button;
    }
}
