// Written from its callers (EventCommentThreadFragment, PollCommentsPopupFragment), which no file
// held: BindVisibility for a view model with a visibility aspect.
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Android.Views;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Aspects;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Behaviors;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Behaviors;

/// <summary>
/// The rest of BindVisibility: the view is shown while the visibility aspect says so.
/// </summary>
public partial class BindVisibility : IBehavior<IWithVisibility, View>
{
    public void Apply(IWithVisibility viewModel, View view, CompositeDisposable subscriptions)
    {
        Apply(viewModel.Visibility.VisibilityChanged.StartWith(viewModel.Visibility.IsVisible), view, subscriptions);
    }
}
