using System;
using System.Reflection;
using System.Windows.Input;
using Android.Views;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.UI.Droid;

namespace Nornetix.Shared.Helpers
{
    /// <summary>
    /// The app's own binding helpers: a command on a view's event, with the view enabled while the
    /// command can run, and MvvmLight bindings as IBinding.
    /// </summary>
    public static class BindingExtensions
    {
        public static IBinding SetCommandEx(this View view, ICommand command) => view.SetCommandEx("Click", command);

        /// <summary>
        /// Runs the command, when it can run, each time the named event fires.
        /// </summary>
        public static IBinding SetCommandEx(this View view, string eventName, ICommand command)
        {
            var eventInfo = view.GetType().GetEvent(eventName, BindingFlags.Public | BindingFlags.Instance)
                ?? throw new ArgumentException($"Event {eventName} not found on {view.GetType()}", nameof(eventName));

            void OnEvent(object sender, EventArgs e)
            {
                if (command.CanExecute(null))
                    command.Execute(null);
            }

            void OnCanExecuteChanged(object sender, EventArgs e) => view.Enabled = command.CanExecute(null);

            EventHandler onEvent = OnEvent;
            var handler = Delegate.CreateDelegate(eventInfo.EventHandlerType, onEvent.Target, onEvent.Method);
            eventInfo.AddEventHandler(view, handler);
            command.CanExecuteChanged += OnCanExecuteChanged;
            view.Enabled = command.CanExecute(null);

            return new GenericBinding(() =>
            {
                eventInfo.RemoveEventHandler(view, handler);
                command.CanExecuteChanged -= OnCanExecuteChanged;
            });
        }

        public static IBinding Wrap(this Binding binding) => new GenericBinding(binding.Detach);
    }
}
