using System.Runtime.CompilerServices;

namespace Nornetix.CrossCutting.Logging
{
    /// <summary>
    /// Writes messages at a given severity; the caller's file path names the source of each entry.
    /// </summary>
    public interface ILogger
    {
        /// <summary>
        /// A logger that writes nowhere.
        /// </summary>
        static ILogger Silent { get; } = new Logger(Array.Empty<ILogSource>());

        void Debug(string message, [CallerFilePath] string filePath = "");

        /// <summary>
        /// The message is built and written in debug builds only.
        /// </summary>
        void DebugOnly(Func<string> message, [CallerFilePath] string filePath = "");

        /// <summary>
        /// Timing and tracing notes; written as DebugOnly is.
        /// </summary>
        void Profiling(Func<string> message, [CallerFilePath] string filePath = "") => DebugOnly(message, filePath);

        void Warning(string message, [CallerFilePath] string filePath = "");

        void Error(string message, Exception exception = null, [CallerFilePath] string filePath = "");

        void Error(Exception exception, [CallerFilePath] string filePath = "");

        void Dump(object data, [CallerFilePath] string filePath = "");
    }
}
