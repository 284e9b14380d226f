using System;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using AndroidSwipeLayout;
using AndroidX.Core.Content;
using AndroidX.RecyclerView.Widget;
using Nornetix.UI.Droid.Controls.ProgressIndicator;
using Nornetix.UI.Droid.Framework.Recycling;
using Nornetix.UI.Droid.Helpers;
using Nornetix.Core.Presentation.Mastery;

namespace Nornetix.UI.Droid.Features.StudyPlans
{
	/// <summary>
	/// A swipeable content row; the progress preview fades as the row opens, as in TopicItemHolder.
	/// </summary>
	public class ContentItemHolder : RecyclerView.ViewHolder, IRecycledObserver, IDecoratedItem
	{
		public SwipeLayout SwipeLayout { get; }
		public SimpleProgressIndicator ProgressIndicator { get; }
		public ProgressPreview ProgressPreview { get; }
		public ImageView Thumbnail { get; }
		public TextView Title { get; }
		public TextView Subtitle { get; }
		public View Separator { get; }
		public System.Action OnClick { get; set; }

		private ContentItemHolder(View itemView) : base(itemView)
		{
			Thumbnail = itemView.FindViewById<ImageView>(Resource.Id.thumbnail);
			Title = itemView.FindViewById<TextView>(Resource.Id.title);
			Subtitle = itemView.FindViewById<TextView>(Resource.Id.subtitle);

			ProgressIndicator = itemView.FindViewById<SimpleProgressIndicator>(Resource.Id.progressIndicator);
			ProgressPreview = itemView.FindViewById<ProgressPreview>(Resource.Id.progressPreview);

			Separator = itemView.FindViewById(Resource.Id.separator);

			var front = itemView.FindViewById(Resource.Id.front);
			front!.Click += (sender, args) => { OnClick?.Invoke(); };

			// The inflated root must be a SwipeLayout or this cast throws.
			SwipeLayout = (SwipeLayout) itemView;
			SwipeLayout.SetShowMode(SwipeLayout.ShowMode.LayDown);
			SwipeLayout.Opened += (sender, args) => { ProgressPreview.Alpha = 0; };
			SwipeLayout.Closed += (sender, args) => { ProgressPreview.Alpha = 1; };
			// Alpha runs from 1 closed to 0 once the offset reaches the preview width; e.g. width
			// 120, offset 30 gives 0.75.
			SwipeLayout.Update += (sender, args) =>
			{
				var maxOffset = ProgressPreview.Width * 1.0f;
				var visibleOffset = System.Math.Min(System.Math.Abs(args.LeftOffset), maxOffset);
				var phase = 1f - visibleOffset / maxOffset;
				ProgressPreview.Alpha = phase;
			};
		}

		/// <summary>
		/// As a tag the subtitle gets black text on a rectangle drawable; otherwise grey text and
		/// no background, so both branches must set both properties to undo a reused row.
		/// </summary>
		public void DisplaySubtitleAsTag(bool tag)
		{
			Subtitle.SetTextColor(tag ? Color.Black : Color.ParseColor("#878787"));
			Subtitle.Background = tag ? ContextCompat.GetDrawable(Subtitle.Context, Resource.Drawable.start_colored_rectangle_mask) : null;
		}

		public void SetProgressColors(IProgressColors colors)
		{
			ProgressIndicator.ProgressColors = colors;
			ProgressPreview.ProgressColors = colors;
		}

		public void SetProgressValue(int? progress)
		{
			ProgressIndicator.Value = progress;
			ProgressPreview.Value = progress;
		}

		/// <summary>
		/// Cancels any pending thumbnail load so a late image does not land on the row this holder
		/// is reused for.
		/// </summary>
		public void OnRecycle()
		{
			Thumbnail.CancelImageDisplayTask();
			SwipeLayout.Close(false);
			ProgressPreview.Alpha = 1;
		}

		public static ContentItemHolder Create(ViewGroup parent)
		{
			var view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.item_qbank_content, parent, false);
			return new ContentItemHolder(view);
		}
	}
}
