using System.Runtime.CompilerServices;

namespace Nornetix.CrossCutting.Logging
{
    /// <summary>
    /// Turns each call into an ILog entry and writes it to every log source.
    /// </summary>
    public class Logger : ILogger
    {
        private readonly ILogSource[] sources;

        public Logger() : this(new DebugOutputLogSource())
        {
        }

        public Logger(params ILogSource[] sources)
        {
            this.sources = sources;
        }

        public void Debug(string message, [CallerFilePath] string filePath = "") => Write(Severity.Debug, message, filePath);

        public void DebugOnly(Func<string> message, [CallerFilePath] string filePath = "")
        {
#if DEBUG
            Write(Severity.Debug, message(), filePath);
#endif
        }

        public void Warning(string message, [CallerFilePath] string filePath = "") => Write(Severity.Warning, message, filePath);

        public void Error(string message, Exception exception = null, [CallerFilePath] string filePath = "") =>
            Write(Severity.Error, exception == null ? message : message + Environment.NewLine + exception, filePath);

        public void Error(Exception exception, [CallerFilePath] string filePath = "") => Write(Severity.Error, exception?.ToString(), filePath);

        public void Dump(object data, [CallerFilePath] string filePath = "") => Write(Severity.Debug, data?.ToString() ?? "null", filePath);

        private void Write(Severity severity, string message, string filePath)
        {
            var log = new Log(severity, message, filePath);
            foreach (var source in sources)
            {
                source.Write(log);
            }
        }

        private record Log(Severity Severity, string Message, string FilePath) : ILog;
    }
}
