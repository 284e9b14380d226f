/*
 * Draws the round index badge at the start of an answerable poll option and sends the vote when it
 * is tapped. A number label and a hidden check icon are both centered in the same oval container,
 * so only one of them is ever visible. A subscription to the option's voted and
 * current-user-choice flags swaps between them and picks one of three styles: voted, selected, or
 * default. All subscriptions go into the caller's CompositeDisposable, so disposing it stops both
 * click handling and restyling.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.CrossCutting.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Helpers;
using Color = Nornetix.CrossCutting.Colors.Color;

namespace Nornetix.UI.Droid.Features.Messages.MessageControls.Attachments.Polls;

public class AnswerableOptionIndexView : RelativeLayout
{
    public AnswerableOptionIndexView(Context context, OptionDetailsViewModel viewModel, System.Reactive.Disposables.CompositeDisposable subscriptions) : base(context)
    {
        // The container carries the full option-index style including its border; the inner label
        // below reuses the same style with border color and width cleared, so only one ring is
        // drawn.
        this.ApplyStyle(LabelStyle.OptionIndex);
        
        // The label shows the option's Index as plain text, centered both by gravity and by text
        // alignment inside a fixed 32dp square.
        var label = new AppCompatTextView(context) { Text = viewModel.Index.ToString() }
            .ApplyStyle(LabelStyle.OptionIndex with { BorderColor = null, BorderWidth = null })
            .Make(x =>
            {
                x.Gravity = GravityFlags.Center;
                x.TextAlignment = Android.Views.TextAlignment.Center;
            })
            .AddInto(this, x => x
                .Width(32.Dp())
                .Height(32.Dp())
                .CenterInParent())
            .MakeOval();

        // The container is made oval after the label is added, so the label and container are
        // clipped to matching circles.
        this.MakeOval();

        // The check icon starts Invisible rather than Gone, so it keeps its centered 16dp slot and
        // can be swapped in without relayout.
        var icon = new AppCompatImageView(context)
            .Make(x =>
            {
                x.SetColorFilter(ColorGuide.SoftRed.AndroidColor());
                x.SetImageResource(Resource.Drawable.icon_check);
                x.Visibility = ViewStates.Invisible;
            })
            .AddInto(
                this,
                x => x
                    .Width(16.Dp())
                    .Height(16.Dp())
                    .CenterInParent())
            .MakeOval();
        
        // Every tap on the badge calls Vote; the badge itself never changes state here, and the
        // restyling comes only from the flag stream below.
        this.ObserveClick()
            .Subscribe(_ => viewModel.Vote())
            .InScopeOf(subscriptions);
        
        // Pairs the two flags and restyles on each pair. Example: (true, true) shows the check
        // icon with the voted style; (true, false) shows the number with the default style;
        // (false, true) shows the number with the selected style; (false, false) shows the number
        // with the default style.
        viewModel.IsVoted
            .TogetherWith(viewModel.IsCurrentUserChoise)
            .Subscribe(x =>
                {
                    var (isVoted, isCurrentUserChoise) = x;

                    // Once voted, only the user's own choice gets the check mark; every other
                    // option falls back to the plain numbered badge.
                    if (isVoted)
                    {
                        if (isCurrentUserChoise)
                        {
                            icon.Visibility = ViewStates.Visible;
                            label.Visibility = ViewStates.Invisible;

                            this.ApplyStyle(LabelStyle.OptionIndexVoted);
                            label.ApplyStyle(LabelStyle.OptionIndexVoted with { BorderColor = null, BorderWidth = null });
                        }
                        else
                        {
                            icon.Visibility = ViewStates.Invisible;
                            label.Visibility = ViewStates.Visible;

                            this.ApplyStyle(LabelStyle.OptionIndex);
                            label.ApplyStyle(LabelStyle.OptionIndex with { BorderColor = null, BorderWidth = null });
                        }
                    }
                    else
                    {
                        // Before voting, the number is always shown, and selection is signalled by
                        // style alone.
                        icon.Visibility = ViewStates.Invisible;
                        label.Visibility = ViewStates.Visible;
                        
                        if (isCurrentUserChoise)
                        {
                            this.ApplyStyle(LabelStyle.OptionIndexSelected);

                            label.ApplyStyle(LabelStyle.OptionIndexSelected with
                            {
                                BorderColor = null,
                                BorderWidth = null
                            });
                        }
                        else
                        {
                            this.ApplyStyle(LabelStyle.OptionIndex);

                            label.ApplyStyle(LabelStyle.OptionIndex with
                            {
                                BorderColor = null,
                                BorderWidth = null
                            });                            
                        }
                      
                    }
                })
            .InScopeOf(subscriptions);
    }
}
