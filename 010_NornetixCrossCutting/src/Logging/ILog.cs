/*
 * Describes a single log entry: its severity, its message text and a file path.
 */
namespace Nornetix.CrossCutting.Logging
{
    public interface ILog
    {
        Severity Severity { get; }
        string Message { get; }
        string FilePath { get; }
    }
}
