/*
 * Checks the app screens that need no account server: each test types commands into fresh host
 * processes on one device folder and reads back the printed panels, texts, colours and opened
 * links. Runs on the same device share that folder, so a later run sees what an earlier one saved,
 * and several tests use this to check what survives a restart. One test instead builds a SaveData
 * component inside the test process and writes to the same folder.
 */
using Xunit;

public class AppTests : IDisposable
{
    readonly Device device = new Device();

    public void Dispose()
    {
        device.Dispose();
    }

    [Fact]
    public void StartShowsLoginAfterTheSplashWithSavedCredentials()
    {
        string output = device.Run("show SplashPanel", "wait 1", "show SplashPanel", "show LoginPanel");
        Assert.Contains("SplashPanel at", output);
        Assert.Contains("SplashPanel inactive at", output);
        Assert.Contains("LoginPanel at", output);

        // A hand-written credentials file with a plain password and no scheme field; the next
        // start fills both login fields from it.
        File.WriteAllText(Path.Combine(device.DataPath, "playerInfo.dat"), "{\"username\":\"ann\",\"password\":\"secret\",\"sessionId\":0}");
        output = device.Run("wait 1", "show LoginPanel");
        Assert.Contains("LoginUsernameInputField \"ann\"", output);
        Assert.Contains("LoginPasswordInputField \"secret\"", output);
    }

    [Fact]
    public void RulesShowTheGameAndOpenItsLinks()
    {
        // Tossers has no video: its watch label is grey and clicking it opens nothing, while the
        // listen link still opens.
        string output = device.Run("click RulesButton4", "show HeaderText", "show watchButton", "click watchButton", "click listenButton");
        Assert.Contains("HeaderText \"Tossers\"", output);
        Assert.Contains("Text \"watchButton\" (0.6, 0.6, 0.6)", output);
        Assert.DoesNotContain("video.example", output);
        Assert.Contains("Open URL: https://audio.example/sets/tossers", output);

        output = device.Run("click RulesButton7", "show RulesPanel", "click watchButton", "click listenButton");
        Assert.Contains("HeaderText \"Genius Or Drunk\"", output);
        Assert.Contains("RulesText \"SETUP:", output);
        Assert.Contains("Text \"watchButton\" (0.01, 0.45, 0.68)", output);
        Assert.Contains("Open URL: https://video.example/genius-or-drunk", output);
        Assert.Contains("Open URL: https://audio.example/sets/double-play-genius-or-drunk", output);
    }

    [Fact]
    public void PartyRulesOverlayShowsUntilClosedOnceAcrossRestarts()
    {
        string output = device.Run("click PartyRulesButton", "show partyRulesOverlay", "click CloseOverlayButton", "click PartyRulesButton", "show partyRulesOverlay");
        string[] shown = output.Split('\n').Where(line => line.StartsWith("partyRulesOverlay")).ToArray();
        Assert.Equal(new[] { "partyRulesOverlay at (0, 0) size (0, 0)", "partyRulesOverlay inactive at (0, 0) size (0, 0)" }, shown);

        // A new process still keeps the overlay hidden, so the closed state is saved in the device
        // folder.
        output = device.Run("click PartyRulesButton", "show partyRulesOverlay");
        Assert.Contains("partyRulesOverlay inactive at", output);
    }

    [Fact]
    public void WebsiteButtonOpensItsLink()
    {
        Assert.Contains("Open URL: https://app-server.example/", device.Run("wait 1", "click WebsiteButton"));
    }

    [Fact]
    public void RegisterAnotherBusinessAddsAFormAndMovesTheBadges()
    {
        // The cloned form sits at -530, the badge panel moves 500 further down to -1030, and the
        // body grows to 1550. Two leading spaces mark a direct child of the shown panel.
        string output = device.Run("click RegisterAnotherBusinessButton", "show registerBusinessInternalBodyPanel");
        Assert.Contains("registerBusinessInternalBodyPanel at (0, 0) size (600, 1550)", output);
        Assert.Contains("  addBusinessPanel(Clone) at (0, -530)", output);
        Assert.Contains("  RegisterBusinessBadgeSelectionPanel at (0, -1030)", output);
    }

    [Fact]
    public void TravelHomeListsTenOffers()
    {
        // Ten offer rows are cloned 150 apart, from -150 to -1500 (row 3 at -450), in a body 1650
        // tall. Each row carries the same company and countdown.
        string output = device.Run("show travelHomeInternalBodyPanel");
        Assert.Contains("travelHomeInternalBodyPanel at (0, 0) size (600, 1650)", output);
        for (int row = 1; row <= 10; ++row)
            Assert.Contains("  travelLocationPanel(Clone) at (0, " + (row * -150) + ")", output);
        Assert.Equal(10, output.Split('\n').Count(line => line.Contains("CompanyText \"Example Co\"")));
        Assert.Equal(10, output.Split('\n').Count(line => line.Contains("TMinusText \"T-3:00\"")));
    }

    [Fact]
    public void SaveDataKeepsUsernameAndAgeForTheNextStart()
    {
        // Application.persistentDataPath reads this variable, so SaveData in this process writes
        // to the folder the host reads later.
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", device.DataPath);
        SaveData save = new UnityEngine.GameObject("SaveData").AddComponent<SaveData>();
        save.SetUsername("zoe");
        save.SetUserAge(4, 12, 1990);
        Assert.Equal(1990, save.CheckUserAge());
        Assert.Contains("\"userAgeYear\":1990", File.ReadAllText(Path.Combine(device.DataPath, "playerInfo.dat")));

        Assert.Contains("LoginUsernameInputField \"zoe\"", device.Run("wait 1", "show LoginUsernameInputField"));
    }

    [Fact]
    public void MistakesPrintOneErrorLineAndTheHostGoesOn()
    {
        // Each of the four commands before the last click goes wrong: an unknown command, an
        // unknown object, a hidden button, and typing into a button. Each prints one Error line,
        // and the valid click still opens rule 1.
        string output = device.Run("jump RulesButton1", "click NoSuchButton", "click YesButton", "type RulesButton1 x", "click RulesButton1", "show HeaderText");
        Assert.Equal(4, output.Split('\n').Count(line => line.StartsWith("Error: ")));
        Assert.Contains("Error: YesButton is not active", output);
        Assert.Contains("HeaderText \"Dodgeball\"", output);
    }
}
