/*
 * Ties a view's visibility to the progress of a view model or an async operation, so a spinner or
 * similar view appears only while work runs. Both overloads observe on the main thread, because
 * Android views may only be changed there. Each overload scopes its subscription to the given set
 * and returns the view for chaining.
 */
using System;
using System.Reactive.Disposables;
using Android.Views;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.UI.Droid.Extensions;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls
{
    public static class ProgressBarExtensions
    {
        public static T ShowIfInProgress<T>(this T self, ILoadable vm, CompositeDisposable subscriptions) where T : View
        {
            // Busy shows the view and not busy hides it with Gone, so it takes no room in the
            // layout.
            vm.IsBusy
                .OnMainThread()
                .Subscribe(isBusy => self.Visibility = isBusy ? ViewStates.Visible : ViewStates.Gone)
                .InScopeOf(subscriptions);
            return self;
        }

        /// <summary>
        /// Gone when waiting (done) or failed, Visible while running; any other state leaves the visibility as
        /// it was.
        /// </summary>
        public static T ShowIfInProgress<T>(this T self, IAsyncOperation operation, CompositeDisposable subscriptions) where T : View
        {
            operation
                .ObserveProperty(x => x.State)
                .OnMainThread()
                .Subscribe(x =>
                {
                    switch (x)
                    {
                        case AsyncOperationState.Waiting:
                        case AsyncOperationState.Failed:
                            // Gone rather than Invisible, so the view gives up its space once the
                            // operation is done or has failed.
                            self.Visibility = ViewStates.Gone;
                            break;
                        case AsyncOperationState.Running:
                            self.Visibility = ViewStates.Visible;
                            break;
                    }
                })
                .InScopeOf(subscriptions);
            return self;
        }
    }
}
