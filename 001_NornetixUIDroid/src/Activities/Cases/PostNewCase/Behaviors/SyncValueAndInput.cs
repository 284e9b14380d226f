/*
 * Mirrors a boolean field into a checkbox and the checkbox back into the field, so the two always
 * hold the same value. User changes also trigger validation. Both subscriptions live in the given
 * scope, so disposing it stops syncing in both directions.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.CrossCutting.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Behaviors;

/// <summary>
/// Keeps a checkbox and a boolean field in step both ways; each change by the user is validated.
/// </summary>
public class SyncValueAndInput
{
    public void Apply(FieldViewModel<bool> viewModel, IInputContainer<ICheckboxView> view, CompositeDisposable subscriptions)
    {
        var checkbox = view.Input.CastTo<CheckboxView>();

        // Field to view: each new field value is pushed into the checkbox's CheckedState, and
        // repeated values are dropped. Setting it here also makes CheckedState emit, which the
        // second subscription then sees.
        viewModel.Value
            .DistinctUntilChanged()
            .Subscribe(value => checkbox.CheckedState.OnNext(value))
            .InScopeOf(subscriptions);

        checkbox.CheckedState
            .DistinctUntilChanged()
            .Where(value => value != viewModel.CurrentValue)
            .Subscribe(value =>
            {
                viewModel.Set(value);
                viewModel.ValidateManually();
            })
            .InScopeOf(subscriptions);
    }
}
