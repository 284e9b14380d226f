/*
 * Contract for showing messages and confirmation prompts. The callback and async forms of confirm
 * both return their result as a string.
 */
using System;
using System.Threading.Tasks;

namespace Nornetix.Core.Infrastructure.Helpers
{
    public interface IAlertPresenter
    {
        void ShowMessage(string message, Action handler = null);

        void Confirm(string message, Action<string> resultHandler, params string[] buttons);

        Task<string> ConfirmAsync(string message, params string[] buttons);
    }
}
