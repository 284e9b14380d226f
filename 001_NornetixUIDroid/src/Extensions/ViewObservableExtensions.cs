using System;
using System.Reactive;
using System.Reactive.Linq;
using Android.Views;
using Nornetix.Core.Presentation.Cases.PostNewCase.Styles;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;

namespace Nornetix.UI.Droid.Extensions;

/// <summary>
/// Views' events as observables, and the red border a field shows while its view model is invalid.
/// </summary>
public static class ViewObservableExtensions
{
    /// <summary>
    /// Hands the values on on the main thread, where views may be changed.
    /// </summary>
    public static IObservable<T> OnMainThread<T>(this IObservable<T> self) => self.ObserveOnMainThread();

    /// <summary>
    /// While invalid the view gets the style with a red border; once valid again, the style alone
    /// (or the background it had when bound, if the style draws nothing).
    /// </summary>
    public static IDisposable MakeRedBorderIfValidationFailed(this IObservable<bool> isInvalid, View view, ViewStyle style, Action<bool> onChange = null)
    {
        var original = view.Background;
        return isInvalid.Subscribe(invalid =>
        {
            onChange?.Invoke(invalid);
            if (invalid)
            {
                view.ApplyStyle(style with { BorderColor = CaseStyles.InvalidStateColor, BorderWidth = Math.Max(style.BorderWidth ?? 0, 1) });
                return;
            }

            view.Background = original;
            view.ApplyStyle(style);
        });
    }
}
