/*
 * Shows a tracker view model as one expandable group whose children are an optional intro video
 * row, one row per test item, an optional survey row and a closing row. When a video exists, child
 * positions are shifted by one so test indices still line up. The computed row type picks which
 * view to inflate or reuse. A view holder is cached in each view's Tag.
 */
using Android.Views;
using Nornetix.Core.Presentation.Groups;
using Nornetix.CrossCutting.Extensions;
using Nornetix.UI.Droid.Controls.ExpandableListView;

namespace Nornetix.UI.Droid.Adapters.CME;

public class CmeTrackerTestAdapter : SimpleAnimatedExpandableListAdapter
{
	private readonly CmeSaeTrackerViewModel viewModel;

	public CmeTrackerTestAdapter(CmeSaeTrackerViewModel viewModel)
	{
		this.viewModel = viewModel;
	}

	public override int GroupCount => 1;

	public override View GetGroupView(int groupPosition, bool isExpanded, View? convertView, ViewGroup? parent)
	{
		return convertView ??
		       LayoutInflater.From(parent!.Context)!.Inflate(Resource.Layout.item_group_tracker_cme, parent, false);
	}

	/// <summary>
	/// With a video, 3 tests and a survey this gives 3 + 1 + 1 + 1 = 6 rows; the closing row is
	/// always counted.
	/// </summary>
	public override int GetRealChildrenCount(int groupPosition)
	{
		var childrenCount = viewModel!.TestItems.Count;

		if (viewModel!.IntroVideo != null)
			childrenCount++;

		if (viewModel.HasSurvey) childrenCount++;

		childrenCount++;

		return childrenCount;
	}

	private const int childTypesCount = 6;

	/// <summary>
	/// Rows are typed in order video, test, survey, closing; with a video, 3 tests and a survey,
	/// positions 0, 1-3, 4 and 5 give types 1, 2, 3 and 4.
	/// </summary>
	public override int GetRealChildType(int groupPosition, int childPosition)
	{
		if (viewModel!.IntroVideo != null && childPosition == 0)
			return 1;

		if (GetRealChildPosition(childPosition) < viewModel!.TestItems.Count)
			return 2;

		if (viewModel.HasSurvey && GetRealChildPosition(childPosition) == viewModel.TestItems.Count)
			return 3;

		return 4;
	}

	public override int GetRealChildTypeCount()
	{
		return childTypesCount;
	}

	public override bool IsChildSelectable(int groupPosition, int childPosition)
	{
		return true;
	}

	public override View? GetRealChildView(int groupPosition, int childPosition, bool isLastChild, View? convertView,
		ViewGroup? parent)
	{
		var itemType = GetRealChildType(groupPosition, childPosition);

		// Each helper may assign convertView through ref, so the inflated or reused view is what
		// gets returned.
		switch (itemType)
		{
			case 1:
				ResumeVideoItem(ref convertView!, parent!);
				break;
			case 2:
				ResumeTestItem(childPosition, ref convertView!, parent!);
				break;
			case 3:
			case 4:
				ResumeEndItem(childPosition, ref convertView!, parent!);
				break;
		}

		return convertView;
	}

	private void ResumeVideoItem(ref View convertView, ViewGroup parent)
	{
		if (convertView == null)
			convertView = LayoutInflater.From(parent!.Context)!.Inflate(Resource.Layout.item_video, parent, false)!;

		// The holder is only created when Tag holds none, so a reused view keeps the URL it was
		// first given.
		var viewHolder = convertView!.Tag as CmeTrackerVideoViewHolder;

		if (viewHolder == null)
		{
			viewHolder = new CmeTrackerVideoViewHolder(viewModel!.IntroVideo!.EmbeddedUrl, convertView);
			convertView.Tag = viewHolder;
		}
	}

	private void ResumeTestItem(int childPosition, ref View convertView, ViewGroup parent)
	{
		if (convertView == null)
			convertView = new CmeExamItemView(parent!.Context);

		var viewHolder = convertView!.Tag as CmeTrackerTestViewHolder;
		if (viewHolder == null)
		{
			viewHolder = new CmeTrackerTestViewHolder(convertView.CastTo<CmeExamItemView>());
			convertView.Tag = viewHolder;
		}

		// The shifted index skips the video row to pick the matching test item.
		viewHolder.UpdateData(viewModel.TestItems[GetRealChildPosition(childPosition)]);
	}

	private void ResumeEndItem(int childPosition, ref View convertView, ViewGroup parent)
	{
		if (convertView == null)
			convertView = new CmeSurveyOrCertificateItemView(parent!.Context);

		var viewHolder = convertView!.Tag as CmeTrackerSurveyViewHolder;
		if (viewHolder == null)
		{
			viewHolder = new CmeTrackerSurveyViewHolder(convertView.CastTo<CmeSurveyOrCertificateItemView>());
			convertView.Tag = viewHolder;
		}

		// Survey and closing rows share one view; the flag is true only on the row right after the
		// last test when a survey exists.
		viewHolder.UpdateData(
			viewModel, viewModel.HasSurvey && GetRealChildPosition(childPosition) - viewModel.TestItems.Count == 0);
	}

	/// <summary>
	/// Removes the one-row offset that the intro video adds at position 0.
	/// </summary>
	private int GetRealChildPosition(int position)
	{
		return viewModel!.IntroVideo != null ? position - 1 : position;
	}
}
