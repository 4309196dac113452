using System.Diagnostics;
using System.IO;

/// <summary>
/// Runs the built host as its own process with a fresh data folder, types the commands and returns
/// what it printed.
/// </summary>
class HostRun
{
    public readonly string dataDir = Directory.CreateTempSubdirectory("game-test").FullName;

    public string Run(string scene, params string[] commands)
    {
        ProcessStartInfo start = new ProcessStartInfo("dotnet")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
        };
        start.ArgumentList.Add(Path.Combine(System.AppContext.BaseDirectory, "Host.dll"));
        start.ArgumentList.Add(scene);
        start.ArgumentList.Add(dataDir);
        using (Process process = Process.Start(start))
        {
            process.StandardInput.Write(string.Join("\n", commands) + "\n");
            process.StandardInput.Close();
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return output;
        }
    }
}
