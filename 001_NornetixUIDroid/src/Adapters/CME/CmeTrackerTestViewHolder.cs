/*
 * Keeps an exam row view and refreshes it by wrapping each test item in an exam tracker view model
 * before setting it.
 */
using Nornetix.Core.BusinessLogic.Groups;
using Nornetix.Core.Presentation.Groups.Steps;

namespace Nornetix.UI.Droid.Adapters.CME;

public class CmeTrackerTestViewHolder : Java.Lang.Object
{
	private readonly CmeExamItemView itemView;

	public CmeTrackerTestViewHolder(CmeExamItemView view)
	{
		itemView = view;
	}

	public void UpdateData(TestItem test)
	{
		var tracker = TrackerItemViewModel.Exam(test);
		itemView.Set(tracker);
	}
}
