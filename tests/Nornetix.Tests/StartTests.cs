using System.Diagnostics;
using Xunit;

namespace Nornetix.Tests;

/// <summary>
/// The program's start as README's start command runs it (examples/Start: 001's MainApplication on
/// the Android stand-in, then its launcher activity), in a process of its own, since the start
/// initializes the app's statics once.
/// </summary>
public class StartTests
{
    [Fact]
    public void Start_WithNoOneSignedIn_RoutesFromLaunchViewModelToTheSignInScreen()
    {
        var temp = Directory.CreateTempSubdirectory("start-");
        var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Start.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        };
        // A fresh temp folder: no tokens stored, so no one is signed in.
        start.Environment["TMPDIR"] = temp.FullName;
        start.Environment["NORNETIX_DATA_DIR"] = temp.FullName;

        using var process = Process.Start(start)!;
        // No input: the device's user does nothing, and the program ends after the start.
        process.StandardInput.Close();
        var output = process.StandardOutput.ReadToEnd();
        var errors = process.StandardError.ReadToEnd();
        process.WaitForExit();

        Assert.True(process.ExitCode == 0, errors);
        var lines = output.Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        Assert.StartsWith("Screen: LoginActivity", lines[0]);
        Assert.Contains("[Sign in]", lines);
    }
}
