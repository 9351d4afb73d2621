using System.Diagnostics;
using System.Net;
using System.Net.Sockets;

/// <summary>The account server stand-in, started on a free loopback port; what it prints is kept.</summary>
public sealed class Server : IDisposable
{
    readonly Process process;
    readonly List<string> lines = new List<string>();
    public readonly string Url;

    public Server()
    {
        int port = FreePort();
        Url = "http://127.0.0.1:" + port;
        process = Process.Start(new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "AppServer.dll") + " " + port) { RedirectStandardOutput = true });
        Task.Run(() =>
        {
            string line;
            while ((line = process.StandardOutput.ReadLine()) != null)
                lock (lines)
                    lines.Add(line);
        });
        Wait("listening");
    }

    /// <summary>A loopback port that nothing listens on.</summary>
    public static int FreePort()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    public string Output
    {
        get
        {
            lock (lines)
                return string.Join("\n", lines);
        }
    }

    /// <summary>Waits until the server has printed text, and returns its output.</summary>
    public string Wait(string text)
    {
        SpinWait.SpinUntil(() => Output.Contains(text), 10000);
        return Output;
    }

    public void Dispose()
    {
        process.Kill();
        process.WaitForExit();
    }
}
