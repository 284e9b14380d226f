using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;

namespace Nornetix.UI.Droid.Controls.BreakdownView
{
	/// <summary>
	/// One segment of a breakdown; each kind of segment inflates its own content into it.
	/// </summary>
	public abstract class SegmentView : FrameLayout
	{
		protected SegmentView(Context context)
			: base(context)
		{
		}

		protected SegmentView(Context context, IAttributeSet attrs)
			: base(context, attrs)
		{
		}

		protected SegmentView(nint javaReference, JniHandleOwnership transfer)
			: base(javaReference, transfer)
		{
		}
	}
}
