using System;
using System.Reactive.Disposables;
using Android.Views;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Behaviors;
using Nornetix.Core.Presentation.Extensions;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Behaviors;

/// <summary>
/// The view is shown while the value is true and gone (giving up its space) while it is false.
/// </summary>
public partial class BindVisibility : IBehavior<IObservable<bool>, View>
{
    public void Apply(IObservable<bool> visibility, View view, CompositeDisposable subscriptions)
    {
        visibility
            .Subscribe(visible => view.Visibility = visible ? ViewStates.Visible : ViewStates.Gone)
            .InScopeOf(subscriptions);
    }
}
