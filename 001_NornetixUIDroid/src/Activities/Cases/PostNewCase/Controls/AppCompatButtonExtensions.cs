using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Android.Views;
using AndroidX.AppCompat.Widget;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.UI.Droid.Extensions;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;

/// <summary>
/// Binds a form's button to its view model: title, visibility, enabled state, and a tap that runs
/// the operation.
/// </summary>
public static class AppCompatButtonExtensions
{
    public static T BindWith<T>(this T button, ITextButtonViewModel viewModel, CompositeDisposable subscriptions) where T : AppCompatButton
    {
        viewModel.Title
            .Subscribe(title => button.Text = title)
            .InScopeOf(subscriptions);

        return button.BindWith((IButtonViewModel)viewModel, subscriptions);
    }

    /// <summary>
    /// Taps while the button is disabled run nothing.
    /// </summary>
    public static T BindWith<T>(this T button, IButtonViewModel viewModel, CompositeDisposable subscriptions) where T : AppCompatButton
    {
        viewModel.IsVisible
            .Subscribe(visible => button.Visibility = visible ? ViewStates.Visible : ViewStates.Gone)
            .InScopeOf(subscriptions);
        viewModel.IsEnabled
            .Subscribe(enabled => button.Enabled = enabled)
            .InScopeOf(subscriptions);
        button.ObserveClick()
            .Where(_ => button.Enabled)
            .ExecuteWhenRaised(viewModel.Operation)
            .InScopeOf(subscriptions);
        return button;
    }

    /// <summary>
    /// A tap runs the operation unless it is already running.
    /// </summary>
    public static T BindWith<T>(this T button, IAsyncOperation operation, CompositeDisposable subscriptions) where T : AppCompatButton
    {
        button.ObserveClick()
            .Where(_ => !operation.IsRunning.Value)
            .ExecuteWhenRaised(operation)
            .InScopeOf(subscriptions);
        return button;
    }

    public static T BindWith<T>(this T button, string title) where T : Android.Widget.TextView
    {
        button.Text = title;
        return button;
    }

    public static T AllCaps<T>(this T button) where T : AppCompatButton
    {
        button.SetAllCaps(true);
        return button;
    }
}
