/*
 * Shows a white panel with an indeterminate spinner and a caption beneath it. The caption starts
 * with a fixed message and can be replaced through the write-only Title property.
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
	public class FullScreenBlockWithTitleLoadingView : RelativeLayout
	{
		private readonly AppCompatTextView text;

		/// <summary>
		/// Passes CurrentContext.Instance on as the Android context.
		/// </summary>
		public FullScreenBlockWithTitleLoadingView(LabelStyle style = null) : this(CurrentContext.Instance, style)
		{
		}

		public FullScreenBlockWithTitleLoadingView(Context context, LabelStyle style = null) : base(context)
		{
			Background = new ColorDrawable(Color.White);
			// The spinner is made first because the caption's layout rule Below(spinner) refers to
			// it. KeepScreenOn keeps the device awake while the spinner is shown.
			var spinner = new ProgressBar(Context)
			{
				KeepScreenOn = true,
				Indeterminate = true
			}.AddInto(this, x => x.WidthOfSelf().HeightOfSelf().CenterInParent());

			// A null style falls back to LabelStyle.LoaderTitle.
			text = new AppCompatTextView(Context) { Text = "Preparing the data..." }
				.ApplyStyle(style ?? LabelStyle.LoaderTitle)
				.AddInto(this, x => x.WidthOfSelf().HeightOfSelf().CenterHorizontal().Below(spinner));
		}

		public string Title { set => text.Text = value; }
	}
}
