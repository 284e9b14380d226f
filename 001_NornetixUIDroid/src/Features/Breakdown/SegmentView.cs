/*
 * A breakdown segment that inflates breakdown_segment_item into itself and exposes its count
 * label, progress label and progress indicator for callers to fill.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Nornetix.UI.Droid;
using Nornetix.UI.Droid.Controls.BreakdownView;
using Object = Java.Lang.Object;

namespace Nornetix.UI.Droid.Features.Breakdown
{
	public class SegmentView : Controls.BreakdownView.SegmentView
	{
		public SegmentView(Context context)
			: base(context)
		{
			Initialize(context, null);
		}

		public SegmentView(Context context, IAttributeSet attrs)
			: base(context, attrs)
		{
			Initialize(context, attrs);
		}

		/// <summary>
		/// Used by the Xamarin runtime to wrap an existing Java object; it does not inflate, so the
		/// three properties stay unset on this path.
		/// </summary>
		protected SegmentView(nint javaReference, JniHandleOwnership transfer)
			: base(javaReference, transfer)
		{
		}

		public TextView CountLabel { get; private set; }

		public TextView ProgressLabel { get; private set; }

		public View ProgressIndicator { get; private set; }

		private void Initialize(Context context, IAttributeSet attrs)
		{
			// Passing this as the root adds the inflated children directly to this view.
			Inflate(context, Resource.Layout.breakdown_segment_item, this);

			CountLabel = FindViewById<TextView>(Resource.Id.count);
			ProgressLabel = FindViewById<TextView>(Resource.Id.progress);
			ProgressIndicator = FindViewById<View>(Resource.Id.progress_indicator);
		}
	}
}
