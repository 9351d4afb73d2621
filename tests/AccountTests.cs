/*
 * Drives sign-up, sign-in, saved sessions and password reset end to end: each test runs host
 * processes against its own account server process and checks both what the host prints and what
 * the server logs. The constructor aims the shared device at that server, and Dispose deletes the
 * device folder and stops the server. Extra devices, each with its own empty folder, act as other
 * phones, and one aimed at an unused port checks the connection error.
 */
using System.Text.RegularExpressions;
using Xunit;

public class AccountTests : IDisposable
{
    readonly Server server = new Server();
    readonly Device device = new Device();

    public AccountTests()
    {
        device.ServerUrl = server.Url;
    }

    public void Dispose()
    {
        device.Dispose();
        server.Dispose();
    }

    /// <summary>
    /// The leading wait 1 lets the splash pass. The password is typed on the login panel before
    /// SignUpButton, and wait 0.1 lets the reply arrive before the appended commands run. state is
    /// the dropdown index: 5 reaches the server as 'CA' and 0 as an empty state.
    /// </summary>
    static string[] SignUp(string username, int state, params string[] then)
    {
        return new[]
        {
            "wait 1", "type LoginUsernameInputField " + username, "type LoginPasswordInputField pw1", "click SignUpButton",
            "type CreateNameInputField " + username, "type CreateEmailInputField " + username + "@mail.example", "choose CreateStateDropdown " + state,
            "click CreateButton", "wait 0.1",
        }.Concat(then).ToArray();
    }

    string SavedData()
    {
        return File.ReadAllText(Path.Combine(device.DataPath, "playerInfo.dat"));
    }

    [Fact]
    public void SignUpMakesTheAccountAndSavesItsCredentials()
    {
        Assert.Contains("HeaderBarPanel at", device.Run(SignUp("ann", 5, "show HeaderBarPanel")));
        // Wait spins for up to ten seconds until the server's process prints the line; if the line
        // never comes, Contains fails on the output returned.
        Assert.Contains("create: ann in state 'CA'", server.Wait("create: ann"));
        // The saved password is empty and the session stays 0 until a sign-in sets it to 1.
        Assert.Contains("\"username\":\"ann\",\"password\":\"\",\"passwordScheme\":0,\"sessionId\":0", SavedData());

        using Device other = new Device { ServerUrl = server.Url };
        // Signing up as ann again fails. The retry changes only the login username field, yet the
        // server logs bob, so the create request takes its name from that field.
        string output = other.Run(SignUp("ann", 0, "show SignUpErrorText", "type LoginUsernameInputField bob", "click CreateButton", "wait 0.1"));
        Assert.Contains("SignUpErrorText \"Username already taken\"", output);
        Assert.Contains("create: bob in state ''", server.Wait("create: bob"));
    }

    [Fact]
    public void SignInSavesTheSessionOrShowsWhyNot()
    {
        // The next run is a new process that reads the saved username, which is why only the
        // password is typed.
        device.Run(SignUp("ann", 5));
        string output = device.Run("wait 1", "type LoginPasswordInputField bad", "click LoginButton", "wait 0.1", "show LoginErrorText",
            "type LoginPasswordInputField pw1", "click LoginButton", "wait 0.1", "show HeaderBarPanel");
        Assert.Contains("LoginErrorText \"Wrong username or password\"", output);
        Assert.Contains("HeaderBarPanel at", output);
        Assert.Contains("login: ann signed in with session 1", server.Wait("login: "));
        Assert.Contains("\"username\":\"ann\",\"password\":\"\",\"passwordScheme\":0,\"sessionId\":1", SavedData());

        using Device empty = new Device { ServerUrl = server.Url };
        Assert.Contains("OfflinePanel at", empty.Run("wait 1", "click LoginButton", "wait 0.1", "show OfflinePanel"));
        // Empty fields bring up the offline panel without reaching the server, which still has
        // just one login line.
        Assert.Single(Regex.Matches(server.Output, "login: "));

        using Device offline = new Device { ServerUrl = "http://127.0.0.1:" + Server.FreePort() };
        output = offline.Run("wait 1", "type LoginUsernameInputField ann", "click LoginButton", "wait 0.1", "show LoginErrorText");
        Assert.Contains("LoginErrorText \"Can't connect to server, please check internet connection\"", output);
    }

    [Fact]
    public void ASavedSessionPassesTheSplashWhileTheServerKnowsIt()
    {
        device.Run(SignUp("ann", 5));
        device.Run("wait 1", "type LoginPasswordInputField pw1", "click LoginButton", "wait 0.1");
        string output = device.Run("wait 1.1", "show HeaderBarPanel", "show SplashPanel");
        Assert.Contains("HeaderBarPanel at", output);
        Assert.Contains("SplashPanel inactive", output);
        Assert.Contains("verifysession: session 1 is ann's", server.Wait("verifysession"));

        using Server restarted = new Server();
        device.ServerUrl = restarted.Url;
        output = device.Run("wait 1.1", "show LoginPanel", "show HeaderBarPanel");
        Assert.Contains("LoginPanel at", output);
        Assert.Contains("LoginUsernameInputField \"ann\"", output);
        Assert.Contains("LoginPasswordInputField \"\"", output);
        Assert.Contains("HeaderBarPanel inactive", output);
    }

    [Fact]
    public void AForgottenPasswordIsResetWithTheMailedPin()
    {
        device.Run(SignUp("ann", 5));
        using Device phone = new Device { ServerUrl = server.Url };
        // Start keeps the host running, so the reset panel and its pending request survive while
        // the PIN is read from the server log. A new process would start again at the splash.
        var host = phone.Start("wait 1", "click ForgotButton", "type ForgotEmailInputField nobody@mail.example", "click SendButton", "wait 0.1", "show ForgotMessageText",
            "type ForgotEmailInputField ann@mail.example", "click SendButton", "wait 0.1", "show ForgotPasswordPanel", "show ResetPasswordPanel",
            "type ResetPasswordNewPassField new1", "type ResetPasswordVerifyPassField new2", "click ResetButton", "show ResetPasswordMessageText",
            "type ResetPasswordVerifyPassField new1", "type ResetPasswordPINField 0", "click ResetButton", "wait 0.1", "show ResetPasswordMessageText");
        string pin = Regex.Match(server.Wait("reset PIN"), "is ([0-9]+)").Groups[1].Value;
        Device.Type(host, "type ResetPasswordPINField " + pin, "click ResetButton", "wait 0.1", "show ResetPasswordMessageText");
        // Makes sure the new password is stored before another device signs in with it.
        server.Wait("password is reset");

        using Device other = new Device { ServerUrl = server.Url };
        Assert.Contains("HeaderBarPanel at", other.Run("wait 1", "type LoginUsernameInputField ann", "type LoginPasswordInputField new1", "click LoginButton", "wait 0.1", "show HeaderBarPanel"));

        // With the server gone, the next reset click times out, which gives the last message.
        server.Dispose();
        Device.Type(host, "click ResetButton", "wait 0.1", "show ResetPasswordMessageText");
        List<string> shown = Device.Blocks(Device.Finish(host));
        Assert.StartsWith("ForgotMessageText \"Unknown email address\"", shown[0]);
        Assert.StartsWith("ForgotPasswordPanel inactive", shown[1]);
        Assert.StartsWith("ResetPasswordPanel at", shown[2]);
        // Split(" (")[0] drops the colour printed after each message, keeping the name and the
        // quoted text.
        Assert.Equal(new[]
        {
            "ResetPasswordMessageText \"Passwords do not match.\"",
            "ResetPasswordMessageText \"Wrong PIN\"",
            "ResetPasswordMessageText \"Password reset successfully. Hit the back button to sign in.\"",
            "ResetPasswordMessageText \"The request has timed out.  Please try again later.\"",
        }, shown.Skip(3).Select(block => block.Split(" (")[0]));
    }
}
