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
        ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Host.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
        };
        start.Environment["PERSISTENT_DATA_PATH"] = DataPath;
        if (ServerUrl != null)
            start.Environment["APP_SERVER_URL"] = ServerUrl;
        using Process host = Process.Start(start);
        host.StandardInput.Write(string.Join("\n", commands) + "\n");
        host.StandardInput.Close();
        string output = host.StandardOutput.ReadToEnd();
        host.WaitForExit();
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
