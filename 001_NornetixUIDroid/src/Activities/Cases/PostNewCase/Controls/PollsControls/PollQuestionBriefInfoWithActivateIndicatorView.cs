/*
 * Builds a layout that pins a titled checkbox bound to the poll's IsActive value at the top right
 * and places the poll question summary full width beneath it, with both views sharing the caller's
 * subscriptions.
 */
using System.Reactive.Disposables;
using Android.Content;
using Android.Widget;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Helpers;
using Nornetix.Core.Presentation.Cases.PostNewCase;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.PollsControls;

public class PollQuestionBriefInfoWithActivateIndicatorView : RelativeLayout
{
	public PollQuestionBriefInfoWithActivateIndicatorView(Context context, PollDetailsViewModel viewModel, CompositeDisposable subscriptions) 
	: base(context)
	{
		var activeControl = new TitledCheckboxView(context, subscriptions)
			.BehaviorFor(viewModel.IsActive)
			.Apply(subscriptions);

		activeControl.AddInto(this, x =>
			x.WidthOfSelf().HeightOfSelf()
				.AtTopOfParent(16.Dp()).AtRightOfParent());

		// Placed below the checkbox so the summary does not overlap it.
		new PollQuestionBriefInfoView(context, viewModel, subscriptions).AddInto(this, x =>
			x.WidthOfParent().HeightOfSelf()
				.Below(activeControl));
	}
}
