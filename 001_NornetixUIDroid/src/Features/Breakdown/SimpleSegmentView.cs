/*
 * A lighter breakdown segment that inflates breakdown_simple_segment_item into itself and exposes
 * only its count label; both constructors inflate, so CountLabel is set once construction
 * finishes.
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
	public class SimpleSegmentView : Controls.BreakdownView.SegmentView
	{
		public SimpleSegmentView(Context context)
			: base(context)
		{
			Initialize(context, null);
		}

		public SimpleSegmentView(Context context, IAttributeSet attrs)
			: base(context, attrs)
		{
			Initialize(context, attrs);
		}

		public TextView CountLabel { get; private set; }

		private void Initialize(Context context, IAttributeSet attrs)
		{
			// Passing this as the root attaches the layout's children to this view.
			Inflate(context, Resource.Layout.breakdown_simple_segment_item, this);

			CountLabel = FindViewById<TextView>(Resource.Id.count);
		}
	}
}
