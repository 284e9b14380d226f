using System;
using System.Reactive.Disposables;
using AndroidX.AppCompat.Widget;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Behaviors;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Behaviors;

namespace Nornetix.UI.Droid.Extensions
{
    /// <summary>
    /// The usual bindings of the plain controls to the aspect view models: a button shows the title,
    /// is shown and enabled as the model says (taking the enabled or disabled style) and runs the
    /// model's operation on a tap; a label shows the text while it is visible.
    /// </summary>
    public static class DefaultControlsBehaviors
    {
        public static BehaviorSet<ITextButtonViewModelV2, AppCompatButton> BehaviorFor(
            this AppCompatButton button,
            ITextButtonViewModelV2 viewModel,
            ButtonStyle enabledStyle,
            ButtonStyle disabledStyle) =>
            new BehaviorSet<ITextButtonViewModelV2, AppCompatButton>(viewModel, button)
                .With((vm, v, s) =>
                {
                    v.Behavior(vm.Title, s, new BindTitle());
                    vm.Visibility.VisibilityChanged
                        .Subscribe(visible => v.VisibleIf(visible))
                        .InScopeOf(s);
                    vm.Enability.EnabledChanged
                        .Subscribe(enabled =>
                        {
                            v.Enabled = enabled;
                            v.ApplyStyle(enabled ? enabledStyle : disabledStyle);
                        })
                        .InScopeOf(s);
                    v.ObserveClick()
                        .Subscribe(_ => vm.Execution.Operation.Run())
                        .InScopeOf(s);
                });

        public static BehaviorSet<ILabelViewModelV2, AppCompatTextView> BehaviorFor(
            this AppCompatTextView label,
            ILabelViewModelV2 viewModel) =>
            new BehaviorSet<ILabelViewModelV2, AppCompatTextView>(viewModel, label)
                .With((vm, v, s) =>
                {
                    v.Behavior(vm.Text, s, new BindTitle());
                    vm.Visibility.VisibilityChanged
                        .Subscribe(visible => v.VisibleIf(visible))
                        .InScopeOf(s);
                });
    }
}
