/*
 * Contract for a sink that accepts log entries and writes them.
 */
namespace Nornetix.CrossCutting.Logging
{
    public interface ILogSource
    {
        void Write(ILog log);
    }
}
