/*
 * Shows a white panel with an indeterminate spinner and a caption side by side in an inner box.
 * The caption can be replaced through the write-only Title property.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Utils;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls
{
	public class SingleLineBlockLoadingView : RelativeLayout
	{
		private readonly AppCompatTextView text;

		/// <summary>
		/// Passes CurrentContext.Instance on as the Android context.
		/// </summary>
		public SingleLineBlockLoadingView(LabelStyle style = null) : this(CurrentContext.Instance, style)
		{
		}

		public SingleLineBlockLoadingView(Context context, LabelStyle style = null) : base(context)
		{
			Background = new ColorDrawable(Color.White);
			// The spinner and its caption go into this inner box, which is centered in the panel.
			var box = new RelativeLayout(Context)
				.AddInto(this, x => x.WidthOfSelf().HeightOfSelf().CenterInParent());

			// The caption is made before the spinner because the spinner's rule
			// RightToLeftOf(text, 8.Dp()) refers to it. A null style falls back to
			// LabelStyle.LoaderTitle.
			text = new AppCompatTextView(Context) { Text = "Preparing the data..." }
				.ApplyStyle(style ?? LabelStyle.LoaderTitle)
				.AddInto(box, x => x.WidthOfSelf().HeightOfSelf().CenterHorizontal().AtRightOfParent());

			// The spinner is kept in no field because only the caption changes later. KeepScreenOn
			// keeps the device awake while it is shown.
			new ProgressBar(Context)
				{
					KeepScreenOn = true,
					Indeterminate = true
				}.AddInto(box, x => x.WidthOfSelf().HeightOfSelf().CenterHorizontal().RightToLeftOf(text, 8.Dp()).AtLeftOfParent());
		}

		public string Title { set => text.Text = value; }
	}
}
