using System.Reactive.Disposables;
using Android.Widget;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Behaviors;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Behaviors;

/// <summary>
/// Shows the field's tip (e.g. "DD", "YYYY") as the input's hint while it is empty.
/// </summary>
public class TipAsPlaceholder : IBehavior<FieldViewModel, TextView>
{
    public void Apply(FieldViewModel viewModel, TextView view, CompositeDisposable subscriptions)
    {
        view.Hint = viewModel.Tip;
    }
}
