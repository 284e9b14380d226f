/*
 * Keeps a SwipeRefreshLayout and an async operation in step. A pull on the layout starts the
 * operation unless it is already running. Changes to the operation's IsRunning value switch the
 * spinner on or off. Detach must be called when the view goes away to drop both subscriptions.
 */
using System;
using System.ComponentModel;
using AndroidX.SwipeRefreshLayout.Widget;
using Nornetix.Core.Presentation.Common;
using Nornetix.Shared.Helpers;

namespace Nornetix.UI.Droid.BindingHelpers
{
    public class RefreshLayoutBinding : IBinding
    {
        public RefreshLayoutBinding(SwipeRefreshLayout layout, IAsyncOperation operation)
        {
            this.Layout = layout;
            this.Operation = operation;

            this.Layout.Refresh += this.Layout_Refresh;
            // Seeds the spinner from the current state, so an operation that is already running
            // shows as refreshing right away.
            this.Layout.Refreshing = this.Operation.IsRunning.Value;
            this.Operation.IsRunning.PropertyChanged += this.IsRunning_PropertyChanged;
        }

        private void IsRunning_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // nameof yields "Value", so only changes to the running flag's value move the spinner.
            if(e.PropertyName == nameof(Operation.IsRunning.Value))
            {
                this.Layout.Refreshing = this.Operation.IsRunning.Value;
            }
        }

        private void Layout_Refresh(object sender, EventArgs e)
        {
            this.Operation.ExecuteIfNotRunning(false);
        }

        public SwipeRefreshLayout Layout { get; }
        public IAsyncOperation Operation { get; }

        public void Detach()
        {
            // Removes both handlers added in the constructor. Otherwise the layout and the
            // operation keep this binding reachable and it keeps reacting.
            this.Layout.Refresh -= this.Layout_Refresh;
            this.Operation.IsRunning.PropertyChanged -= this.IsRunning_PropertyChanged;
        }
    }
}
