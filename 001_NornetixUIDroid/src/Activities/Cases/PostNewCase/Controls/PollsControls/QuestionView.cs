/*
 * Builds a poll question row with an icon pinned top-left, 8 dp down, and a text view to its right
 * that reaches the parent's right edge. BindWith then streams the view model's question text into
 * that text view, with the subscription added to the caller's disposable group.
 */
#region

using System;
using Android.Content;
using Android.Graphics;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Styles;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Helpers;
using RelativeLayoutParameters = Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters.RelativeLayoutParameters;

#endregion

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.PollsControls;

public class QuestionView : RelativeLayout
{
    /// <summary>
    /// Kept as a field so BindWith can update the text after construction.
    /// </summary>
    private readonly AppCompatTextView textOfQuestion;

    public QuestionView(Context context, PollStyle? customStyle = null) : base(context)
    {
        // With no custom style, the shared PollStyle.Default is used.
        var style = customStyle ?? PollStyle.Default;

        var icon = new IconQView(context);
        icon.ApplyStyle(style.Icon);
        icon.AddInto(this, x => x.WidthOfSelf().HeightOfSelf().AtLeftOfParent().AtTopOfParent(8.Dp()));

        textOfQuestion = new AppCompatTextView(context);
        textOfQuestion.ApplyStyle(style.Question);
        // Anchored 8 dp right of the icon, so it relies on the icon built above.
        textOfQuestion.AddInto(this, x => x.WidthOfSelf().HeightOfSelf().LeftToRightOf(icon, 8.Dp()).AtRightOfParent());
    }
    
    /// <summary>
    /// Returns this for chaining; each call adds one more subscription to the given group.
    /// </summary>
    public QuestionView BindWith(PollDetailsViewModel viewModel, System.Reactive.Disposables.CompositeDisposable subscriptions)
    {
        viewModel.Question.Subscribe(value => textOfQuestion.Text = value).InScopeOf(subscriptions);

        return this;
    }
}
