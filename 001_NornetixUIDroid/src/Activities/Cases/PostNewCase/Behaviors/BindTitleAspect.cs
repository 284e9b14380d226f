// Written from its callers (EventCommentThreadFragment, PollCommentsPopupFragment), which no file
// held: BindTitle for a view model with a title aspect.
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Android.Widget;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Aspects;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Behaviors;
using Nornetix.Core.Presentation.Extensions;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Behaviors;

/// <summary>
/// The rest of BindTitle: a text view (a button too) shows the title aspect's text as it changes.
/// </summary>
public partial class BindTitle : IBehavior<IWithTitle, TextView>
{
    public void Apply(IWithTitle viewModel, TextView view, CompositeDisposable subscriptions)
    {
        viewModel.Title.TextChanged
            .StartWith(viewModel.Title.Text)
            .Subscribe(title => view.Text = title)
            .InScopeOf(subscriptions);
    }
}
