// Written from its callers (EventCommentThreadFragment, PollCommentsPopupFragment), which no file
// held.
using System;
using System.Reactive.Disposables;
using Android.Views;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Aspects;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Behaviors;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.UI.Droid.Extensions;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Behaviors;

/// <summary>
/// A tap on the view runs the view model's execution.
/// </summary>
public class ExecuteOnClick : IBehavior<IWithExecution, View>
{
    public void Apply(IWithExecution viewModel, View view, CompositeDisposable subscriptions)
    {
        view.ObserveClick()
            .Subscribe(_ => viewModel.Execution.Operation.Run())
            .InScopeOf(subscriptions);
    }
}
