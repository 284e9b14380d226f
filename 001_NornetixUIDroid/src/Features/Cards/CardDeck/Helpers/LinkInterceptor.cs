/*
 * Lets the app decide how link clicks inside a WebView are handled. AddTo exposes this object to
 * the page's JavaScript, and OnPageFinished injects an asset script into the page. HandleLink is
 * called from JavaScript; it runs LinkHandler on the main thread and returns its answer to the
 * page.
 */
using System;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Webkit;
using Java.Interop;
using Nornetix.UI.Droid.Framework;
using Object = Java.Lang.Object;

namespace Nornetix.UI.Droid.Features.Cards.CardDeck.Helpers;

public class LinkInterceptor : Object
{
	private readonly Handler handler;
	private string lastUrl;

	public LinkInterceptor(Context context)
	{
		handler = new Handler(context.MainLooper);
	}

	public Func<string, bool> LinkHandler { get; set; }

	public void AddTo(WebView view)
	{
		view.AddJavascriptInterface(this, "__linkInterceptor__");
	}

	public void OnPageStarted(WebView view, string url)
	{
		lastUrl = url;
	}

	public void OnPageFinished(WebView view, string url)
	{
		// Skips injection when the finished URL differs from the last one that started loading.
		if (lastUrl != url)
			return;

		var script = view.Context.Assets.ReadFile("Scripts/LinkInterceptor.js");
		view.EvaluateJavascript(script, null);
	}

	[Export("handleLink")]
	[JavascriptInterface]
	public bool HandleLink(string href)
	{
		Log.Debug("LinkInterceptor", $"Link clicked: {href}");
		var callback = new TaskCompletionSource<bool>();
		handler.Post(() =>
		{
			try
			{
				// A null handler and a handler returning false both report false.
				var handled = LinkHandler?.Invoke(href) == true;
				callback.SetResult(handled);
			}
			catch (Exception ex)
			{
				callback.SetException(ex);
			}
		});

		// Waits for the posted callback; an exception thrown by LinkHandler comes back here
		// wrapped in an AggregateException.
		return callback.Task.Result; // This call will block until a result is available
	}
}
