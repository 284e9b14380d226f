using Android.Content;
using Android.Views;
using Android.Widget;
using Nornetix.Core.Presentation.Groups.Steps;
using Nornetix.UI.Droid.Extensions;

namespace Nornetix.UI.Droid.Adapters.CME;

/// <summary>
/// One tracker row: title, subtitle, score and action button, coloured by the row's state
/// (TrackerItemStyle) and its button type (TrackerActionButtonStyle).
/// </summary>
public abstract class CmeTrackerItemView : LinearLayout
{
	private readonly View line;
	private readonly ImageView icon;
	private readonly TextView title;
	private readonly TextView subtitle;
	private readonly TextView percent;
	private readonly TextView actionButton;

	protected CmeTrackerItemView(Context context) : base(context)
	{
		Inflate(context, Resource.Layout.item_cme_tracker, this);
		line = FindViewById(Resource.Id.tracker_item_line);
		icon = FindViewById<ImageView>(Resource.Id.tracker_item_icon);
		title = FindViewById<TextView>(Resource.Id.tracker_item_title);
		subtitle = FindViewById<TextView>(Resource.Id.tracker_item_subtitle);
		percent = FindViewById<TextView>(Resource.Id.tracker_item_percent);
		actionButton = FindViewById<TextView>(Resource.Id.tracker_item_action);
	}

	public void Set(TrackerItemViewModel item)
	{
		var style = TrackerItemStyle.Resolve(item);

		SetBackgroundColor(style.ItemBackground.AndroidColor());
		line.SetBackgroundColor(style.LineColor.AndroidColor());
		icon.SetColorFilter(style.ImageColor.AndroidColor());
		icon.SetBackgroundColor(style.ImageBackgroundColor.AndroidColor());

		title.Text = item.Title;
		title.SetTextColor(style.Title.AndroidColor());
		subtitle.Text = item.Subtitle;
		subtitle.SetTextColor(style.Subtitle.AndroidColor());
		percent.Text = item.Percent;
		percent.SetTextColor(style.Percent.AndroidColor());

		// Nothing hides the button; every other type shows its caption in its own colours.
		if (item.ActionButton == TrackerItemViewModel.ActionButtonType.Nothing)
		{
			actionButton.Visibility = ViewStates.Gone;
			return;
		}

		var buttonStyle = TrackerActionButtonStyle.Resolve(item.ActionButton);
		actionButton.Visibility = ViewStates.Visible;
		actionButton.Text = item.ActionButton.GetTitle();
		actionButton.SetTextColor(buttonStyle.Text.AndroidColor());
		actionButton.SetBackgroundColor(buttonStyle.Background.AndroidColor());
	}
}

/// <summary>
/// Tracker row of one exam.
/// </summary>
public class CmeExamItemView : CmeTrackerItemView
{
	public CmeExamItemView(Context context) : base(context)
	{
	}
}

/// <summary>
/// Tracker row of the survey step or the certificate step.
/// </summary>
public class CmeSurveyOrCertificateItemView : CmeTrackerItemView
{
	public CmeSurveyOrCertificateItemView(Context context) : base(context)
	{
	}
}
