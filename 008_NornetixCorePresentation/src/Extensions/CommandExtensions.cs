/*
 * Lets callers run or query a command without a parameter by forwarding null to ICommand.
 */
using System.Windows.Input;

namespace Nornetix.Core.Presentation.Extensions
{
    public static class CommandExtensions
    {
        public static void Execute(this ICommand command)
        {
            command.Execute(null);
        }

        public static bool CanExecute(this ICommand command)
        {
            return command.CanExecute(null);
        }
    }
}
