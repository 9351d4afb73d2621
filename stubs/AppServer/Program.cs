// A plain stand-in for the app's account server, which can't be had here: a small HTTP server on
// 127.0.0.1 that answers the five forms src/HelperFunctions.cs posts with the JSON fields it reads.
// Accounts and sessions live in memory. The port is its argument, else APP_SERVER_PORT, else 8080.
using System.Collections.Specialized;
using System.Net;
using System.Text.Json;
using System.Web;

string port = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("APP_SERVER_PORT") ?? "8080";
Dictionary<string, NameValueCollection> accounts = new Dictionary<string, NameValueCollection>();
Dictionary<int, string> sessions = new Dictionary<int, string>();
Dictionary<int, string[]> resets = new Dictionary<int, string[]>();
int lastSession = 0;

HttpListener listener = new HttpListener();
listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
listener.Start();
Console.WriteLine("Account server stand-in listening on http://127.0.0.1:" + port);

while (true)
{
    HttpListenerContext context = listener.GetContext();
    NameValueCollection form = HttpUtility.ParseQueryString(new StreamReader(context.Request.InputStream).ReadToEnd());
    object answer;
    try
    {
        answer = Answer(context.Request.Url.AbsolutePath, form);
    }
    catch (KeyNotFoundException missing)
    {
        answer = Failure(missing.Message);
    }
    if (answer == null)
        context.Response.StatusCode = 404;
    else
        context.Response.OutputStream.Write(JsonSerializer.SerializeToUtf8Bytes(answer));
    context.Response.Close();
}

object Answer(string path, NameValueCollection form)
{
    if (path.EndsWith("/login/login.php"))
    {
        string username = Field(form, "username");
        if (!accounts.TryGetValue(username, out NameValueCollection account) || account["password"] != Field(form, "password"))
            return Failure("Wrong username or password");
        sessions[++lastSession] = username;
        Console.WriteLine("login: " + username + " signed in with session " + lastSession);
        return Success(username, lastSession);
    }
    if (path.EndsWith("/login/verifysession.php"))
    {
        int.TryParse(Field(form, "session_id"), out int session);
        if (!sessions.TryGetValue(session, out string username))
            return Failure("Unknown session");
        Console.WriteLine("verifysession: session " + session + " is " + username + "'s");
        return Success(username, session);
    }
    if (path.EndsWith("/create/create.php"))
    {
        string username = Field(form, "username");
        Field(form, "password");
        Field(form, "name");
        Field(form, "emailaddress");
        if (accounts.ContainsKey(username))
            return Failure("Username already taken");
        accounts[username] = form;
        Console.WriteLine("create: " + username + " in state '" + form["state"] + "'");
        return Success(username, 0);
    }
    if (path.EndsWith("/forgot/forgot.php"))
    {
        string email = Field(form, "emailaddress");
        string username = accounts.Keys.FirstOrDefault(name => accounts[name]["emailaddress"] == email);
        if (username == null)
            return Failure("Unknown email address");
        string pin = Random.Shared.Next(1000, 10000).ToString();
        resets[++lastSession] = new[] { username, pin };
        Console.WriteLine("forgot: the reset PIN mailed to " + email + " is " + pin);
        return Success(username, lastSession);
    }
    if (path.EndsWith("/reset/reset.php"))
    {
        int.TryParse(Field(form, "sessionid"), out int session);
        if (!resets.TryGetValue(session, out string[] reset) || reset[1] != Field(form, "pin"))
            return Failure("Wrong PIN");
        accounts[reset[0]]["password"] = Field(form, "newpassword");
        resets.Remove(session);
        Console.WriteLine("reset: " + reset[0] + "'s password is reset");
        return Success(reset[0], 0);
    }
    return null;
}

static string Field(NameValueCollection form, string name)
{
    string value = form[name];
    return string.IsNullOrEmpty(value) ? throw new KeyNotFoundException("Missing " + name) : value;
}

static object Success(string username, int session)
{
    return new { success = true, errorMessage = "", userName = username, sessionId = session };
}

static object Failure(string message)
{
    return new { success = false, errorMessage = message };
}
