/*
 * Builds a row with a text label on the left and a SwitcherView on the right, kept in step with a
 * FieldViewModel<bool> once BindWith is called. Field values are pushed into the switch's
 * CheckedState, and each CheckedState change is written back to the field, validated and logged.
 * BindBasicsWith then sets the title, the red border on validation failure and the enabled state,
 * which also decides whether tapping the row toggles the switch.
 */
using Android.Content;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.CrossCutting.Logging;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Helpers;
using System;
using System.Reactive.Disposables;
using Container = Nornetix.CrossCutting.ObjectFactory;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.PollsControls
{
    public class TitledSwitcherView : Android.Widget.RelativeLayout
    {
        readonly ILogger logger = Container.Instance.Get<ILogger>();
        private readonly SwitcherStyle style;
        private readonly SwitcherView input;
        private readonly AndroidX.AppCompat.Widget.AppCompatTextView content;

        public TitledSwitcherView(Context context, CompositeDisposable subscriptions, SwitcherStyle customStyle = null) : base(context)
        {
            // A null style falls back to SwitcherStyle.Default; the same style is reapplied
            // whenever the field becomes enabled again.
            style = customStyle ?? SwitcherStyle.Default;

            content = new AndroidX.AppCompat.Widget.AppCompatTextView(context);
            content.ApplyStyle(style.Label);
            content.AddInto(this, x => x.WidthOfSelf().HeightOfSelf().AtLeftOfParent().CenterVertical());

            input = new SwitcherView(context, subscriptions);
            input.ApplyStyle(style);
            input.AddInto(this, x => x.WidthOfSelf().HeightOfSelf().CenterVertical().AtRightOfParent());

            this.SetMinimumHeight(32.Dp().Px);

            // As in the checkbox row, a tap here toggles the switch only while the field is
            // enabled.
            this
                .ObserveClick()
                .Subscribe(_ => { if (input.Enabled) input.Toggle(); })
                .InScopeOf(subscriptions);
        }

        public TitledSwitcherView BindWith(FieldViewModel<bool> fieldViewModel, CompositeDisposable currentSubscriptions)
        {
            // Model to view: each value the field publishes is fed into the switch's CheckedState.
            fieldViewModel.Value
                .Subscribe(value => input.CheckedState.OnNext(value))
                .InScopeOf(currentSubscriptions);

            // View to model: each CheckedState value is set on the field and validated at once, so
            // IsInvalid follows the switch without waiting for another step.
            input
                .CheckedState
                .Subscribe(isOn =>
                {
                    fieldViewModel.Set(isOn);
                    fieldViewModel.ValidateManually();
                    logger.Debug(
                        $"{fieldViewModel.Title}: Ended editing."
                    );
                })
                .InScopeOf(currentSubscriptions);

            return BindBasicsWith(fieldViewModel, currentSubscriptions);
        }

        /// <summary>
        /// Takes the non-generic FieldViewModel since only its title, validity and enabled streams
        /// are used, and returns this so BindWith can hand the row back to its caller.
        /// </summary>
        private TitledSwitcherView BindBasicsWith(FieldViewModel fieldViewModel, CompositeDisposable currentSubscriptions)
        {
            content.Text = fieldViewModel.Title;

            fieldViewModel.IsInvalid
                .MakeRedBorderIfValidationFailed(
                    this,
                    style,
                    isInvalid => logger.Debug($"{fieldViewModel.Title}: Validation: {isInvalid}")
                )
                .InScopeOf(currentSubscriptions);

            fieldViewModel.Enabled
                .Subscribe(enabled =>
                {
                    // Setting input.Enabled to false here is what stops the row's tap handler from
                    // toggling the switch. The DisabledInput style replaces the switch style until
                    // the field is enabled again.
                    if (enabled)
                    {
                        input.Enabled = true;
                        input.ApplyStyle(style);
                    }
                    else
                    {
                        input.Enabled = false;
                        input.ApplyStyle(ViewStyle.DisabledInput);
                    }
                })
                .InScopeOf(currentSubscriptions);

            return this;
        }
    }
}
