/*
 * Exercises the Tossers score screens and the countdown timer through the host: the player-count
 * picker, the name rows that feed the game rows, the tabs, score buttons that repeat while held,
 * the leave-game dialog, and the timer's countdown, vibration, pause and restart. Each run types
 * commands into a fresh host process on the test's folder. Device.Blocks splits the output so that
 * each index in shown follows one show command or one printed line. The current tab's label prints
 * black and the other prints grey (0.78).
 */
using Xunit;

public class TossersAndTimerTests : IDisposable
{
    readonly Device device = new Device();

    public void Dispose()
    {
        device.Dispose();
    }

    /// <summary>
    /// Counts the lines that name row, clones included, since StartsWith also matches
    /// "TossersGameInfo(Clone)". Hidden rows, which print " inactive " after the name, are left
    /// out.
    /// </summary>
    static int ActiveRows(string block, string row)
    {
        return block.Split('\n').Count(line => line.TrimStart().StartsWith(row) && !line.Contains(" inactive "));
    }

    [Fact]
    public void DraggingThePickerSetsTheNumberOfPlayers()
    {
        string output = device.Run("drag NumPlayersPanel -400", "show TossersPlayerParentPanel", "show TossersGameParentPanel");
        Assert.Equal(4, ActiveRows(output, "TossersPlayerInfo"));
        Assert.Equal(4, ActiveRows(output, "TossersGameInfo"));
        Assert.Contains("TossersPlayerParentPanel at (0, 0) size (0, 400)", output);
        Assert.Contains("TossersGameParentPanel at (0, 0) size (0, 400)", output);

        // Halfway between five and six players, the lower wins; dragging back lowers the count.
        output = device.Run("drag NumPlayersPanel -700", "wait 1", "show TossersGameParentPanel", "drag NumPlayersPanel 500", "wait 1", "show TossersGameParentPanel",
            "drag NumPlayersPanel -5000", "wait 1", "show TossersGameParentPanel");
        // Each drag acts from where the last one left off, and -5000 stops at twelve rows.
        List<string> shown = Device.Blocks(output);
        Assert.Equal(5, ActiveRows(shown[0], "TossersGameInfo"));
        Assert.Equal(3, ActiveRows(shown[1], "TossersGameInfo"));
        Assert.Equal(12, ActiveRows(shown[2], "TossersGameInfo"));
    }

    [Fact]
    public void NamesReachTheGameRowsAndTheTabsSwitch()
    {
        // The #2 suffix addresses the second object of that name; the score test shows this, where
        // PlusButton#2 changes the cloned row.
        string output = device.Run("click PlayerFieldButton#2", "show TossersPlayerInfo(Clone)", "type PlayerField#1 Ann", "type PlayerField#2 Bob", "click NextButton",
            "show TossersPanel", "click TossersHeaderButton", "type PlayerField#1", "click GameButton", "show TossersGameInfo", "click TossersHeaderButton", "show TossersPanel");
        List<string> shown = Device.Blocks(output);
        Assert.Contains("PlayerField selected \"\"", shown[0]);

        // After Next the game tab is current: the names keep their text, the picker is hidden, and
        // GameButton's label is black.
        Assert.Contains("PlayerField \"Ann\" (0, 0, 0)", shown[1]);
        Assert.Contains("PlayerField \"Bob\" (0, 0, 0)", shown[1]);
        Assert.Contains("NumPlayersPanel inactive", shown[1]);
        Assert.Contains("Text \"GameButton\" (0, 0, 0)", shown[1]);
        Assert.Contains("Text \"TossersHeaderButton\" (0.78, 0.78, 0.78)", shown[1]);

        // The first name was typed empty before going back to the game, so its row falls back to
        // "Player 1".
        Assert.Contains("PlayerField \"Player 1\" (0, 0, 0)", shown[2]);

        Assert.Contains("Text \"TossersHeaderButton\" (0, 0, 0)", shown[3]);
        Assert.Contains("Text \"GameButton\" (0.78, 0.78, 0.78)", shown[3]);
        // anchorMax is (1, 1) once a game has started; after a reset the same panel is at (1,
        // 0.6).
        Assert.Contains("TossersPlayersTextPanel at (0, 0) size (0, 0) anchorMax (1, 1)", shown[3]);
    }

    [Fact]
    public void ScoresMoveByOneWithinZeroToNinetyNineAndRepeatWhileHeld()
    {
        string output = device.Run("click PlusButton#2", "click PlusButton#2", "show TossersGameInfo(Clone)",
            "click MinusButton#2", "click MinusButton#2", "click MinusButton#2", "show TossersGameInfo(Clone)",
            "press PlusButton#2", "wait 0.7", "release PlusButton#2", "wait 1", "show TossersGameInfo(Clone)",
            "press PlusButton#2", "wait 40", "release PlusButton#2", "show TossersGameInfo(Clone)", "show TossersGameInfo");
        List<string> shown = Device.Blocks(output);
        // Minus stops at 0 rather than going below. A 0.7 s hold lifts the score from 0 to 3, and
        // the wait after release adds nothing. A 40 s hold stops at 99.
        Assert.Contains("PlayerScore \"2\"", shown[0]);
        Assert.Contains("PlayerScore \"0\"", shown[1]);
        Assert.Contains("PlayerScore \"3\"", shown[2]);
        Assert.Contains("PlayerScore \"99\"", shown[3]);
        // The first row, the one that is not a clone, stays at 0 throughout.
        Assert.Contains("PlayerScore \"0\"", shown[4]);
    }

    [Fact]
    public void LeavingAGameAsksFirstAndYesResetsIt()
    {
        // Back with nothing entered leaves at once and shows no dialog. Once a name and a point
        // exist, Back asks first.
        string output = device.Run("click TossersBackButton", "show QuestionDialogOverlayPanel",
            "type PlayerField#1 Ann", "click NextButton", "click PlusButton", "click TossersBackButton", "show QuestionDialogOverlayPanel",
            "click NoButton", "show TossersPanel", "click TossersBackButton", "click YesButton", "show TossersPanel");
        List<string> shown = Device.Blocks(output);
        Assert.Equal("Button clicked", shown[0]);
        Assert.StartsWith("QuestionDialogOverlayPanel inactive", shown[1]);
        Assert.Equal("Button clicked", shown[2]);
        Assert.StartsWith("QuestionDialogOverlayPanel at", shown[3]);

        Assert.Contains("QuestionDialogOverlayPanel inactive", shown[4]);
        Assert.Contains("PlayerField \"Ann\" (0, 0, 0)", shown[4]);
        Assert.Contains("PlayerScore \"1\"", shown[4]);

        // Index 5 is the line the third back click prints, and Yes prints no block, so the reset
        // panel is at index 6.
        string reset = shown[6];
        Assert.Contains("QuestionDialogOverlayPanel inactive", reset);
        Assert.DoesNotContain("Ann", reset);
        Assert.DoesNotContain("PlayerScore \"1\"", reset);
        Assert.Contains("NumPlayersPanel at", reset);
        Assert.Contains("Text \"TossersHeaderButton\" (0, 0, 0)", reset);
        Assert.Contains("Text \"GameButton\" (0.78, 0.78, 0.78)", reset);
        Assert.Contains("TossersPlayersTextPanel at (0, 0) size (0, 0) anchorMax (1, 0.6)", reset);
    }

    [Fact]
    public void TheTimerStepsToItsEndThenShowsTimesUp()
    {
        string output = device.Run("click StartTimerButton", "show text", "wait 1.4", "show text", "wait 1", "show text", "wait 2", "show text",
            "wait 1", "show ScrollTimerPanel", "show ScrollTimerPanelToShow", "wait 2.5", "click StartTimerButton", "show text");
        List<string> shown = Device.Blocks(output);
        // Shown finds the first block that starts with text; "ScrollTimerPanel " keeps its space
        // so that ScrollTimerPanelToShow does not match. Vibrations counts the lines printed by
        // Handheld.Vibrate from index from up to, but not including, to.
        int Shown(string text) => shown.FindIndex(block => block.StartsWith(text));
        int Vibrations(int from, int to) => shown.Skip(from).Take(to - from).Count(block => block == "The device vibrates");

        Assert.Equal(1, Shown("text \"Time left: 4\""));
        // One second between the readings of 4 and 3 gives 7 to 9 vibrations, and two seconds
        // between 3 and 1 give 14 to 18, about eight a second.
        Assert.InRange(Vibrations(Shown("text \"Time left: 4\""), Shown("text \"Time left: 3\"")), 7, 9);
        Assert.InRange(Vibrations(Shown("text \"Time left: 3\""), Shown("text \"Time left: 1\"")), 14, 18);

        Assert.StartsWith("ScrollTimerPanel inactive", shown[Shown("ScrollTimerPanel ")]);
        Assert.StartsWith("ScrollTimerPanelToShow at", shown[Shown("ScrollTimerPanelToShow")]);
        // The 3.5 s of waits after the reading of 1 give 78 to 82 vibrations, far more a second
        // than during the countdown. Restarting afterwards shows 5 again.
        Assert.InRange(Vibrations(Shown("text \"Time left: 1\""), shown.Count), 78, 82);
        Assert.StartsWith("text \"Time left: 5\"", shown[shown.Count - 1]);
    }

    [Fact]
    public void TheTimerPausesResumesAndRestarts()
    {
        string output = device.Run("click StartTimerButton", "wait 1.4", "click PauseButton", "wait 3", "show panel#2", "show text",
            "click ResumeButton", "wait 1", "show text", "click RestartButton", "show text");
        List<string> shown = Device.Blocks(output).Where(block => block != "The device vibrates").ToList();
        // The direct children of panel#2 sit exactly two spaces in. While paused, only the one
        // named 4 is active, and after 3 s the text still reads 4.
        Assert.Equal(new[] { "4" }, shown[0].Split('\n').Skip(1).Where(line => line.StartsWith("  ") && !line.StartsWith("   ") && !line.Contains("inactive")).Select(line => line.Trim().Split(' ')[0]));
        Assert.StartsWith("text \"Time left: 4\"", shown[1]);
        Assert.StartsWith("text \"Time left: 3\"", shown[2]);
        Assert.StartsWith("text \"Time left: 5\"", shown[3]);
    }

    [Fact]
    public void AdButtonsLieSideBySideAcrossTheAdPanel()
    {
        string output = device.Run("show AdPanel");
        // Each ad button is 300 wide and starts where the one before it ends, at x 0, 300 and 600.
        Assert.Contains("  AdButton at (0, 0) size (300, 100)", output);
        Assert.Contains("  AdButton at (300, 0) size (300, 100)", output);
        Assert.Contains("  AdButton at (600, 0) size (300, 100)", output);
    }
}
