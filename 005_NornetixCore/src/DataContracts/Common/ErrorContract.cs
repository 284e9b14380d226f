// ReSharper disable CheckNamespace
namespace Nornetix.Core.DataContracts.Common
{
    /// <summary>
    /// Carries an error as a string Code and a string Message.
    /// </summary>
    public class ErrorContract
    {
        public string Code { get; set; }

        public string Message { get; set; }
    }
}
