using Android.Views;
using Android.Webkit;

namespace Nornetix.UI.Droid.Adapters.CME;

/// <summary>
/// The tracker's intro video row: a web view that plays the video's embedded player. Derives from
/// Java.Lang.Object so it can be stored in a view's Tag.
/// </summary>
public class CmeTrackerVideoViewHolder : Java.Lang.Object
{
	public CmeTrackerVideoViewHolder(string embeddedUrl, View view)
	{
		view.FindViewById<WebView>(Resource.Id.tracker_video).LoadUrl(embeddedUrl);
	}
}
