/*
 * Prefixes a log message with the file name taken from the log's file path, falling back to
 * "Undefined" when that path yields no name.
 */
namespace Nornetix.CrossCutting.Logging;

public class DebugOutputLogSource : ILogSource
{
    public void Write(ILog log)
    {
    }
    
    string GetMessage(ILog log)
    {
        var cname = new ClassName(log.FilePath);

        if(string.IsNullOrWhiteSpace(cname.Value))
        {
            return "Undefined: " + log.Message;
        }
        else
        {
            return cname.Value + ": " + log.Message;
        }
    }
}
