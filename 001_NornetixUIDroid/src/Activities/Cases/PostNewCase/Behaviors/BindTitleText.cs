using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Android.Widget;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Behaviors;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Traits;
using Nornetix.Core.Presentation.Extensions;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Behaviors;

/// <summary>
/// The rest of BindTitle: a text view shows a fixed title, each title a stream gives, or a text
/// trait's text as it changes.
/// </summary>
public partial class BindTitle :
    IBehavior<string, TextView>,
    IBehavior<IObservable<string>, TextView>,
    IBehavior<IText, TextView>
{
    public void Apply(string viewModel, TextView view, CompositeDisposable subscriptions)
    {
        view.Text = viewModel;
    }

    public void Apply(IObservable<string> viewModel, TextView view, CompositeDisposable subscriptions)
    {
        viewModel
            .Subscribe(title => view.Text = title)
            .InScopeOf(subscriptions);
    }

    public void Apply(IText viewModel, TextView view, CompositeDisposable subscriptions)
    {
        viewModel.TextChanged
            .StartWith(viewModel.Text)
            .Subscribe(title => view.Text = title)
            .InScopeOf(subscriptions);
    }
}
