using System.Diagnostics;

/// <summary>
/// A device's data folder, and the host started on it as a user starts the app: each run is a new
/// process that is typed the given commands, one a line, and returns what it printed.
/// </summary>
public sealed class Device : IDisposable
{
    public readonly string DataPath = Directory.CreateTempSubdirectory("party-games-").FullName;

    /// <summary>Where the host's web requests go, when set.</summary>
    public string ServerUrl;

    public string Run(params string[] commands)
    {
        return Finish(Start(commands));
    }

    /// <summary>Starts the host and types the commands, leaving it running for more.</summary>
    public Process Start(params string[] commands)
    {
        ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Host.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
        };
        start.Environment["PERSISTENT_DATA_PATH"] = DataPath;
        if (ServerUrl != null)
            start.Environment["APP_SERVER_URL"] = ServerUrl;
        Process host = Process.Start(start);
        Type(host, commands);
        return host;
    }

    public static void Type(Process host, params string[] commands)
    {
        host.StandardInput.Write(string.Join("\n", commands) + "\n");
        host.StandardInput.Flush();
    }

    /// <summary>Ends the input, and returns all the host printed.</summary>
    public static string Finish(Process host)
    {
        host.StandardInput.Close();
        string output = host.StandardOutput.ReadToEnd();
        host.WaitForExit();
        host.Dispose();
        return output;
    }

    /// <summary>What the host printed, one block a top-level line with the indented lines below it.</summary>
    public static List<string> Blocks(string output)
    {
        List<string> blocks = new List<string>();
        foreach (string line in output.Split('\n', StringSplitOptions.RemoveEmptyEntries))
        {
            if (line.StartsWith(" ") && blocks.Count > 0)
                blocks[blocks.Count - 1] += "\n" + line;
            else
                blocks.Add(line);
        }
        return blocks;
    }

    public void Dispose()
    {
        Directory.Delete(DataPath, true);
    }
}
