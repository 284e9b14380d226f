/*
 * Builds the content of one poll option row: an absolute score pinned to the top right, a
 * percentage to its left, a single-line description filling the remaining width on the left, and a
 * thin progress bar below the description. Each piece is filled from an observable on the option's
 * view model. Every subscription is added to the caller's CompositeDisposable, so the caller's
 * disposal ends the updates. The nested progress view is a styled track with a fill child, and
 * setting its Progress changes the fill's width fraction.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.ConstraintLayout.Widget;
using Nornetix.CrossCutting.Data.RangeModels;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Helpers;
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Extensions;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.PollsControls;

public class OptionContentView : RelativeLayout
{
    public OptionContentView(Context context, OptionDetailsViewModel viewModel, CompositeDisposable subscriptions) : base(context)
    {
        // ScoreAbsolute is created first because ScorePercentage anchors to it, so the views must
        // be built right to left.
        ScoreAbsolute = new AppCompatTextView(context);
        ScoreAbsolute.ApplyStyle(Core.Presentation.Cases.PostNewCase.Styles.PollStyle.Default.ScoreAbsolute);
        ScoreAbsolute.TextAlignment = TextAlignment.ViewEnd;
        ScoreAbsolute.AddInto(this, layout 
            => layout.Width(40.Dp()).Height(24.Dp()).AtTopOfParent().AtRightOfParent());

        ScorePercentage = new AppCompatTextView(context);
        ScorePercentage.ApplyStyle(Core.Presentation.Cases.PostNewCase.Styles.PollStyle.Default.ScorePercentage);
        ScorePercentage.SetMinimumWidth(30.Dp().Px);
        ScorePercentage.AddInto(this, layout 
            => layout.WidthOfSelf().Height(24.Dp()).AtTopOfParent().RightToLeftOf(ScoreAbsolute));

        AppCompatTextView description = new AppCompatTextView(context);
        description.SetSingleLine(true);
        description.ApplyStyle(Core.Presentation.Cases.PostNewCase.Styles.PollStyle.Default.OptionDescription);
        // The description is pinned to both the left edge and the percentage's left side with an
        // 8dp gap, so it takes whatever width is left and its single line cannot run under the
        // scores.
        description.AddInto(this, layout =>
            layout.WidthOfSelf().Height(24.Dp()).AtTopOfParent()
                .RightToLeftOf(ScorePercentage, 8.Dp())
                .AtLeftOfParent());

        ProgressBar = new OptionProgressView(context);
        ProgressBar.AddInto(this, layout
            => layout.WidthOfParent().Height(8.Dp()).Below(description));

        viewModel.Description.Subscribe(value => description.Text = value).InScopeOf(subscriptions);

        // The two scores are shown as a pair, e.g. 3 and 10 give "3/10".
        viewModel.CurrentScore.TogetherWith(viewModel.TotalScore)
            .Subscribe(x => ScoreAbsolute.Text = $"{x.Item1}/{x.Item2}").InScopeOf(subscriptions);

        // One Completeness value drives both the percentage text and the bar fill, so the two stay
        // in step.
        viewModel.Completeness.Subscribe(x =>
        {
            ScorePercentage.Text = x.ToTwoDigitString() + " %";
            ProgressBar.Progress = x.Value;
        }).InScopeOf(subscriptions);
    }

    public OptionProgressView ProgressBar { get; }

    public AppCompatTextView ScoreAbsolute { get; }
    public AppCompatTextView ScorePercentage { get; }


    public class OptionProgressView : ConstraintLayout
    {
        /// <summary>
        /// The fill child; the container itself takes the Normal style as the track and this view
        /// takes the Selected style.
        /// </summary>
        private readonly View progress;

        public OptionProgressView(Context context) : base(context)
        {
            progress = new View(context);
            // The fill starts at the full width until Progress is first set.
            progress.AddInto(this, layout
                => layout.TopToTopOfParent().LeftToLeftOfParent().BottomToBottomOfParent()
                    .Width(1f.Fraction()));
            // Runs after the fill child is created because the style is applied to it as well.
            ApplyStyle(Core.Presentation.Cases.PostNewCase.Styles.PollStyle.Default.ProgressBar);
        }

        public void ApplyStyle(Core.Presentation.Cases.PostNewCase.Styles.SelectableItemStyle<Core.Presentation.Common.Styles.ViewStyle> style)
        {
            StyleExtension.ApplyStyle(this, style.Normal);
            progress.ApplyStyle(style.Selected);
        }

        /// <summary>
        /// Write-only property: it builds constraint parameters for the fill child's id inside this
        /// layout. It runs the value through MakeItIn with "(0,1)" and applies the result as a
        /// Percent width.
        /// </summary>
        public float Progress
        {
            set
            {
                var layout = new ConstraintLayoutParameters(progress.Id, this);
                layout.Width(new Percent(value.MakeItIn("(0,1)"))).ApplyTo(this);
            }
        }

    }
}
