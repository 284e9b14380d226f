/*
 * Log levels from Debug (0) to Fatal (4), numbered in declaration order.
 */
namespace Nornetix.CrossCutting.Logging
{
    public enum Severity
    {
        Debug,
        Info,
        Warning,
        Error,
        Fatal
    }
}
