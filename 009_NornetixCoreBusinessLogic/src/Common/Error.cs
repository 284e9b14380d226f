/*
 * Holds an error code and message; the internal setters mean only this assembly fills them.
 */
namespace Nornetix.Core.BusinessLogic.Common
{
    public class Error
    {
        public string Code { get; internal set; }

        public string Message { get; internal set; }
    }
}
