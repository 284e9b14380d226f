/*
 * Ties a field view model's IsInvalid stream to a border style on three kinds of input views. Each
 * public Apply overload converts its view with CastTo<View> and forwards it to the private Apply.
 * That method passes the stream, the view and the stored style to the
 * MakeRedBorderIfValidationFailed extension, then ties the result to the caller's
 * CompositeDisposable.
 */
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Behaviors;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.EditTextControls;
using Android.Views;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.CrossCutting.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.PollsControls;
using System.Reactive.Disposables;
using Nornetix.UI.Droid.Extensions;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Behaviors;

public class MakeRedBorderIfValidationFailed :
    IBehavior<FieldViewModel, EditTextFieldView>,
    IBehavior<FieldViewModel, EditTextMultilineView>,
    IBehavior<FieldViewModel, IInputContainer<ICheckboxView>>
{
    /// <summary>
    /// Set once in the constructor and reused for every view this instance is applied to.
    /// </summary>
    private readonly ViewStyle style;

    public MakeRedBorderIfValidationFailed(ViewStyle style)
    {
        this.style = style;
    }

    public void Apply(FieldViewModel viewModel, EditTextFieldView view, CompositeDisposable subscriptions)
    {
        this.Apply(viewModel, view.CastTo<View>(), subscriptions);
    }

    public void Apply(FieldViewModel viewModel, EditTextMultilineView view, CompositeDisposable subscriptions)
    {
        this.Apply(viewModel, view.CastTo<View>(), subscriptions);
    }

    private void Apply(FieldViewModel viewModel, View view, CompositeDisposable subscriptions)
    {
        // InScopeOf receives the caller's subscriptions, so the binding's lifetime follows that
        // collection rather than this behavior.
        viewModel.IsInvalid
            .MakeRedBorderIfValidationFailed(view, this.style)
            .InScopeOf(subscriptions);
    }

    public void Apply(FieldViewModel viewModel, IInputContainer<ICheckboxView> view, CompositeDisposable subscriptions)
    {
        this.Apply(viewModel, view.CastTo<View>(), subscriptions);
    }
}
