/*
 * Binds an AsyncButton to an async relay command: the button gets the command through
 * SetCommandEx, and a second binding carries the command's IsRunning value into the button's Busy
 * property.
 */
using System;
using Nornetix.Shared.Helpers;
using GalaSoft.MvvmLight.Helpers;
using Microsoft.Toolkit.Mvvm.Input;

namespace Nornetix.UI.Droid.Controls
{
    public class AsyncButtonBinding : IBinding
    {
        private IBinding[] bindings;

        public AsyncButtonBinding(AsyncButton button, IAsyncRelayCommand command)
        {
            Button = button;
            Command = command;

            // Button and Command must be assigned first, because the second binding's expressions
            // read them; Detach releases both bindings.
            bindings = new[]
                       {
                           button.SetCommandEx(command),
                           this.SetBinding(() => Command.IsRunning, () => Button.Busy).Wrap()
                       };
        }

        public AsyncButton Button { get; }
        public IAsyncRelayCommand Command { get; }

        public void Detach() => Array.ForEach(bindings, binding => binding.Detach());
    }
}
