using System.Diagnostics;
using System.Diagnostics.Metrics;
using System.Reflection;
using Android.App;
using Android.Runtime;
using Nornetix.UI.Droid;

namespace Nornetix.Tests;

/// <summary>
/// Runs a test's scenario in a process of its own, started as the app starts (001's MainApplication
/// on the Android stand-in, with its settings folder): for what a process reads once, such as the
/// host setting, or the machine's network, which `unshare -rn` takes away.
/// </summary>
public static class ChildProcess
{
    public static string Run(Type type, string scenario, bool network, IDictionary<string, string> settings = null)
    {
        var temp = Directory.CreateTempSubdirectory("child-");
        if (settings != null)
            File.WriteAllText(Path.Combine(temp.FullName, "preferences.json"), System.Text.Json.JsonSerializer.Serialize(settings));
        var self = new[] { "dotnet", Path.Combine(AppContext.BaseDirectory, "Nornetix.Tests.dll"), type.FullName, scenario };
        // Without network: a namespace of its own with only the loopback interface, brought up.
        var start = network
            ? new ProcessStartInfo(self[0], self[1..])
            : new ProcessStartInfo("unshare", new[] { "-rn", "sh", "-c", "ip link set lo up && exec \"$0\" \"$@\"" }.Concat(self));
        start.RedirectStandardOutput = true;
        start.RedirectStandardError = true;
        start.Environment["TMPDIR"] = temp.FullName;
        start.Environment["NORNETIX_DATA_DIR"] = temp.FullName;

        try
        {
            using var process = Process.Start(start)!;
            var error = process.StandardError.ReadToEndAsync();
            var output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            if (process.ExitCode != 0)
                throw new Xunit.Sdk.XunitException($"{scenario} failed ({process.ExitCode}): {error.Result}{output}");
            return output.Trim();
        }
        finally
        {
            temp.Delete(true);
        }
    }

    public static async Task<int> Main(string[] args)
    {
        // The app's requests in flight: the process ends once they are answered, as a phone's
        // process lives on after a screen shows (a click tracked without awaiting reaches the server).
        long sending = 0;
        using var requests = new MeterListener
        {
            InstrumentPublished = (instrument, listener) =>
            {
                if (instrument.Meter.Name == "System.Net.Http" && instrument.Name == "http.client.active_requests")
                    listener.EnableMeasurementEvents(instrument);
            },
        };
        requests.SetMeasurementEventCallback<long>((_, change, _, _) => Interlocked.Add(ref sending, change));
        requests.Start();
        var app = new MainApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
        Instrumentation.Current.CallApplicationOnCreate(app);
        var scenario = Type.GetType(args[0])!.GetMethod(args[1], BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)!;
        Console.WriteLine(await (Task<string>)scenario.Invoke(null, null)!);
        // Off the main looper, which has ended where the scenario ran on it.
        Task.Run(() => PresentationFoundationTests.WaitFor(() => Interlocked.Read(ref sending) == 0)).Wait();
        return 0;
    }
}
