/*
 * Puts the field's title into the input's hint. Android shows the hint only while the text is
 * empty. The title is read once when the behavior is applied and is not observed afterwards.
 */
using System.Reactive.Disposables;
using Android.Widget;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Behaviors;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Behaviors;

/// <summary>
/// Shows the field's title as the input's hint while it is empty.
/// </summary>
public class TitleAsPlaceholder : IBehavior<FieldViewModel, TextView>, IBehavior<FieldViewModel, EditTextMultilineView>
{
    public void Apply(FieldViewModel viewModel, TextView view, CompositeDisposable subscriptions)
    {
        view.Hint = viewModel.Title;
    }

    public void Apply(FieldViewModel viewModel, EditTextMultilineView view, CompositeDisposable subscriptions)
    {
        // The multiline control is only a frame, so the hint goes on its inner EditText through
        // the TextView overload.
        Apply(viewModel, view.Input, subscriptions);
    }
}
