using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Behaviors;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Behaviors;

/// <summary>
/// Once the user has typed as many characters as the field's tip shows ("DD", "MM", "YYYY"), the
/// focus moves on to the next field in the input's NextFocusIs direction.
/// </summary>
public class MakeNextFieldActiveWhenFilled : IBehavior<FieldViewModel<string>, EditTextFieldView>
{
    public void Apply(FieldViewModel<string> viewModel, EditTextFieldView view, CompositeDisposable subscriptions)
    {
        var length = viewModel.Tip?.Length ?? 0;
        if (length == 0)
            return;

        viewModel.Value
            .Skip(1)
            .Where(value => view.IsFocused && value != null && value.Length >= length)
            .Subscribe(_ => view.MoveFocusToNextItem())
            .InScopeOf(subscriptions);
    }
}
