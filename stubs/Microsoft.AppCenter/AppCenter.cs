// Stand-in of Microsoft.AppCenter for this project, written from its callers: nothing is sent;
// each report is appended to appcenter.log in the folder NORNETIX_DATA_DIR names (else
// LocalApplicationData/Nornetix).
namespace Microsoft.AppCenter;

public static class AppCenter
{
    private static readonly object Sync = new();
    private static string userId;

    public static void Start(string appSecret, params Type[] services)
    {
        Record("start", string.Join(", ", services.Select(s => s.Name)));
        if (services.Contains(typeof(Crashes.Crashes)))
            AppDomain.CurrentDomain.UnhandledException += (_, args) => Crashes.Crashes.RecordCrash((Exception)args.ExceptionObject);
    }

    public static void SetUserId(string userId)
    {
        AppCenter.userId = userId;
    }

    internal static void Record(string kind, string text)
    {
        var folder = Environment.GetEnvironmentVariable("NORNETIX_DATA_DIR") is { Length: > 0 } dir
            ? dir
            : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Nornetix");
        lock (Sync)
        {
            Directory.CreateDirectory(folder);
            File.AppendAllText(
                Path.Combine(folder, "appcenter.log"),
                $"{DateTime.UtcNow:O} {kind} user={userId ?? "-"}{Environment.NewLine}{text}{Environment.NewLine}");
        }
    }
}
