/*
 * Builds a row with a text label on the left and a CheckboxView on the right, where a tap anywhere
 * on the row toggles the checkbox while Enabled is true. The label and checkbox are exposed as
 * Content and Input. BehaviorFor ties them to a FieldViewModel<bool> through separate behaviors
 * for validation border, enabled state, title and value sync, all using the style chosen in the
 * constructor.
 */
using Android.Content;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Behaviors;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.CrossCutting.Logging;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Behaviors;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Helpers;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Utils;
using System;
using System.Reactive.Disposables;
using Container = Nornetix.CrossCutting.ObjectFactory;
using MView = Android.Views.View;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.PollsControls
{
    public class TitledCheckboxView : Android.Widget.RelativeLayout, IWithContent, IEnabledView, IInputContainer<ICheckboxView>, IBindable<TitledCheckboxView, FieldViewModel<bool>>
    {
        private readonly CheckboxStyle style;

        /// <summary>
        /// Uses CurrentContext.Instance as the Android context, for callers that have none at hand.
        /// </summary>
        public TitledCheckboxView(
            CompositeDisposable subscriptions,
            CheckboxStyle customStyle = null
        ) : this(
            CurrentContext.Instance,
            subscriptions,
            customStyle)
        { }

        readonly ILogger logger = Container.Instance.Get<ILogger>();
        /// <summary>
        /// Read by the row's click handler; while false, taps on the row do nothing.
        /// </summary>
        public bool Enabled { get; set; } = true;

        public TitledCheckboxView(
            Context context,
            CompositeDisposable subscriptions, CheckboxStyle customStyle = null) : base(context)
        {
            // A null style falls back to CheckboxStyle.Default, and the chosen style is later
            // handed to the border and enabled behaviors.
            style = customStyle ?? CheckboxStyle.Default;

            Content = new AndroidX.AppCompat.Widget.AppCompatTextView(context);
            Content.ApplyStyle(style.Label);
            Content.AddInto(this, x => x.WidthOfSelf().HeightOfSelf().AtLeftOfParent().CenterVertical());

            var checkbox = new CheckboxView(context, subscriptions);
            checkbox.AddInto(this, x => x.WidthOfSelf().HeightOfSelf().AtRightOfParent().CenterVertical());

            Input = checkbox;
            this.SetMinimumHeight(32.Dp().Px);

            // The subscription goes into the caller's CompositeDisposable, so disposing it stops
            // the row from reacting to taps.
            this
                .ObserveClick()
                .Subscribe(_ =>
                {
                    if (Enabled)
                    {
                        Input.Toggle();
                    }
                })
                .InScopeOf(subscriptions);
        }

        public ICheckboxView Input { get; }
        public Android.Widget.TextView Content { get; }
        public MView Self => this;

        /// <summary>
        /// Returns a set built from the view-model and this row, with four behaviors added in the
        /// listed order; the border and enabled behaviors are built from the row's style.
        /// </summary>
        public BehaviorSet<FieldViewModel<bool>, TitledCheckboxView> BehaviorFor(FieldViewModel<bool> viewModel)
        {
            return new BehaviorSet<FieldViewModel<bool>, TitledCheckboxView>(
                viewModel,
                this
            )
            .With(new MakeRedBorderIfValidationFailed(style).Apply)
            .With(new BindEnabled(style).Apply)
            .With(new BindTitle().Apply)
            .With(new SyncValueAndInput().Apply);
        }
    }
}
