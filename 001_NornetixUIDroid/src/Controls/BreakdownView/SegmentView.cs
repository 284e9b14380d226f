using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;

namespace Nornetix.UI.Droid.Controls.BreakdownView
{
	/// <summary>
	/// One segment of a breakdown; the segment kinds inflate their own content into it.
	/// </summary>
	public class SegmentView : FrameLayout
	{
		public SegmentView(Context context)
			: base(context)
		{
		}

		public SegmentView(Context context, IAttributeSet attrs)
			: base(context, attrs)
		{
		}

		protected SegmentView(IntPtr javaReference, JniHandleOwnership transfer)
			: base(javaReference, transfer)
		{
		}
	}
}
