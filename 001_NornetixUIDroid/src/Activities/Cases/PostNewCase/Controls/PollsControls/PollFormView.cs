/*
 * Builds the editable poll form as a column sized to its content. The column holds an activation
 * checkbox bound to poll.IsActive, the question field, one input per option, a row with the
 * add-option button and the poll id, and then the save and deactivate buttons. A full-screen
 * loading block at 0.3 alpha is layered over the form while saving or deactivating runs. The
 * checkbox and the question field are captured in fields during construction, so the form can
 * later expose the checkbox and move focus to the question.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Disposables;
using Android.Content;
using AndroidX.AppCompat.Widget;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Styles;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.CrossCutting.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts.CompositeLayoutControls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.PollsControls
{
    public class PollFormView : CompositeLayout, IFocusableLayout
    {
        /// <summary>
        /// This field is captured through As(out ...) inside the constructor's initializer, so it
        /// is set before the constructor returns. ActivationStatus exposes it only as a plain View.
        /// </summary>
        private TitledCheckboxView activationStatus;
        private QuestionEditFieldView questionView;

        public PollFormView(Context context,
            EditablePollViewModel poll,
            CompositeDisposable subscriptions) : base(context)
        {
            // There are two layers: the form sized to its content, then a FullScreen loading
            // overlay listed after it. The overlay shows while either poll.Save or the deactivate
            // button's operation is in progress.
            this.Items = new IComposition[]{ new ItemWithHeightOfContent
            {
                // The inner options stack is bound to poll.Options. Each option gets a FieldView
                // holding an EditTextFieldView, and that edit field's text and hint bindings use
                // the per-item scope s.
                Item = new VerticalStackView(context)
                {
                    Spacing = 8.Dp(),
                    Items = new List<Android.Views.View>
                    {
                        new TitledCheckboxView(context, subscriptions)
                        .BehaviorFor(poll.IsActive)
                        .Apply(subscriptions)
                        .As(out activationStatus),
                        new QuestionEditFieldView(context, poll.Question, LabelWithPlaceholderStyle.Question, subscriptions).As(out questionView),

                        new VerticalStackView(context)
                            {
                                Spacing = 8.Dp(),
                            }
                            .BindWith((option, s) => new FieldView(context)
                                .SetStyle(FormItemStyle.RequiredInput.Input)
                                .BindWith(option, subscriptions)
                                .Make(x => x.SetContent(new EditTextFieldView(context)
                                                            .WithStyle(FormItemStyle.RequiredInput.Input)
                                                            .BindWith(option, s)
                                                            .BindHintWith(option, s))), poll.Options, subscriptions),

                        new CompositeLayout(context)
                        {
                            Items = new IComposition[]{
                                new Left{ Item = new AppCompatButton(context).ApplyStyle(ButtonStyle.Link).BindWith(poll.AddOptionButton,
                                    subscriptions)},
                                new Right{Item = new AppCompatTextView(context).Make(x =>
                                {
                                    x.TextAlignment = Android.Views.TextAlignment.ViewStart;
                                    x.ApplyStyle(PollStyle.Default.PollId);

                                    // The label subscribes to poll.Id instead of reading it once,
                                    // so it follows later id changes. The subscription is scoped
                                    // to the caller's subscriptions.
                                    poll.Id.Subscribe(id => x.Text = id)
                                        .InScopeOf(subscriptions);
                                })}
                            }
                        },

                        new AppCompatButton(context).ApplyStyle(ButtonStyle.Secondary).BindWith(poll.SaveButton, subscriptions),
                        new AppCompatButton(context).ApplyStyle(ButtonStyle.Dangerous).BindWith(poll.DeactivateButton, subscriptions)
                    }
                }
            },
            new FullScreen
            {
                Item = new FullScreenBlockLoadingView(context, alpha: 0.3f)
                    .ShowIfInProgress(poll.Save, subscriptions)
                    .ShowIfInProgress(poll.DeactivateButton.Operation, subscriptions)
            }};
        }

        public Android.Views.View ActivationStatus => activationStatus;

        /// <summary>
        /// Focus is delegated to the question field. questionView is assigned during construction,
        /// so any constructed instance can take this call.
        /// </summary>
        public void SetFocus()
        {
            questionView.SetFocus();
        }
    }
}
