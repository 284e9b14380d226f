/*
 * Runs a media browser service that plays one audio item at a time from an HTTP URL with ExoPlayer
 * and keeps itself in the foreground while playing. A client sends PlayFromMediaId with the item
 * as JSON in the extras. The MediaSessionConnector passes that to OnPrepareFromMediaId, which
 * stores the item, hands it to the QueueNavigator for the session metadata, and builds and
 * prepares a source for its asset URL. The player's state decides whether the
 * PlayerNotificationManager shows a notification. The notification listener then moves the service
 * in and out of the foreground and stops it when the notification is cancelled, while the
 * description adapter reads title and artwork back through a controller on the same session.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Media;
using Android.Support.V4.Media.Session;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using AndroidX.Media;
using Bumptech.Glide;
using Bumptech.Glide.Request.Target;
using Com.Google.Android.Exoplayer2;
using Com.Google.Android.Exoplayer2.Audio;
using Com.Google.Android.Exoplayer2.Ext.Mediasession;
using Com.Google.Android.Exoplayer2.Source;
using Com.Google.Android.Exoplayer2.Text;
using Com.Google.Android.Exoplayer2.Trackselection;
using Com.Google.Android.Exoplayer2.UI;
using Com.Google.Android.Exoplayer2.Upstream;
using Com.Google.Android.Exoplayer2.Video;
using Java.Lang;
using Nornetix.Core.Presentation.Media;
using Newtonsoft.Json;
using Android.Net;
using Android.Util;
using System;
using Metadata = Com.Google.Android.Exoplayer2.Metadata.Metadata;

namespace Nornetix.UI.Droid.Features.Media
{
	// Provides MediaBrowser functionality and plays audio using ExoPlayer.
	[Service(Exported = true, ForegroundServiceType = ForegroundService.TypeMediaPlayback)]
	[IntentFilter(new[] { "android.media.browse.MediaBrowserService" })]
	public class MediaPlaybackService : MediaBrowserServiceCompat, MediaSessionConnector.IPlaybackPreparer
	{
		private const string Tag = nameof(MediaPlaybackService);
		private const string NotificationChannelId = "NOW_PLAYING";
		private const int NotificationId = 1;

		// Created in OnCreate and released in OnDestroy; the player, the connector, the
		// notification adapter and SessionToken all refer to this one session.
		private MediaSessionCompat session;
		private IMediaSourceFactory mediaSourceFactory;
		private SimpleExoPlayer player;
		private QueueNavigator navigator;
		// The item last received through OnPrepareFromMediaId; OnPrepare plays it, or stops the
		// player when it is null.
		private IMediaPlayer.Item currentItem;
		private PlayerNotificationManager notificationManager;
		// Guards the foreground transition so StartForeground runs once per ongoing period and
		// StopForeground only runs when the service is actually in the foreground.
		private bool isForeground;

		public override void OnCreate()
		{
			base.OnCreate();

			session = new MediaSessionCompat(ApplicationContext, Tag);

			// Null when the package has no launcher activity; then the session gets no activity
			// and CreateCurrentContentIntent yields no content intent.
			var app = PackageManager.GetLaunchIntentForPackage(PackageName);
			if (app != null)
			{
				// Android 12 and later require PendingIntents to declare mutability, and this one
				// is never modified.
				const PendingIntentFlags flags = PendingIntentFlags.Immutable;
				var pi = PendingIntent.GetActivity(ApplicationContext, 0, app, flags);
				session.SetSessionActivity(pi);
			}

			// Create a data source factory.
			mediaSourceFactory = new ProgressiveMediaSource.Factory(new DefaultHttpDataSource.Factory().SetUserAgent("bullets-app"));

			// Create a player instance
			player = new SimpleExoPlayer.Builder(ApplicationContext)
				.SetSeekBackIncrementMs(10 * 1000)
				.SetSeekForwardIncrementMs(10 * 1000)
				.Build();

			var audioAttributes = new AudioAttributes.Builder()
				.SetUsage(C.UsageMedia)
				.SetContentType(C.ContentTypeSpeech)
				.Build();
			// Passing true lets ExoPlayer request and handle audio focus itself, pausing or
			// ducking when another app takes focus.
			player.SetAudioAttributes(audioAttributes, true);
			// Pauses playback when the audio output becomes noisy, such as when headphones are
			// unplugged.
			player.SetHandleAudioBecomingNoisy(true);
			// Holds a wake lock and a Wi-Fi lock during playback so streaming continues with the
			// screen off.
			player.SetWakeMode(C.WakeModeNetwork);
			player.AddListener(new PlayerEventListener
			{
				PlayerStateChanged = (playWhenReady, playbackState) =>
				{
					Log.Debug(Tag, "PlayerEventListener.OnPlayerStateChanged");
					// The lambda reads notificationManager only when it runs, so it relies on the
					// field assigned further down in OnCreate. Ready or buffering attaches the
					// player and shows the notification; idle or ended detaches it, which removes
					// the notification and leads to NotificationCancelled below.
					if (playbackState is IPlayer.StateReady or IPlayer.StateBuffering)
						notificationManager.SetPlayer(player);
					else
						notificationManager.SetPlayer(null);
				}
			});

			// The MediaSessionConnector controls the MediaSession
			// using the current Player and a PlaybackPreparer to handle requests.
			var connector = new MediaSessionConnector(session);
			connector.SetPlayer(player);
			connector.SetPlaybackPreparer(this);
			// The navigator is kept in a field so OnPrepareFromMediaId can give it the current
			// item before the player is prepared.
			connector.SetQueueNavigator(navigator = new QueueNavigator(session));

			// The PlayerNotificationManager ues the player and the MediaSession
			// to automatically create and update MediaStyle notifications as needed.
			var mediaDescriptionAdapter = new MediaDescriptionAdapter(ApplicationContext, session.SessionToken);

			var notificationListener = new NotificationListener
			{
				NotificationPosted = (notificationId, notification, ongoing) =>
				{
					// Any posted notification, playing or paused, marks the session active so
					// media buttons and controllers reach it.
					session.Active = true;
					if (ongoing)
					{
						if (!isForeground)
						{
							// Starting the service, not just binding it, keeps it alive after the
							// MediaBrowser client unbinds; StartForeground must then follow with
							// the notification.
							ContextCompat.StartForegroundService(ApplicationContext, new Intent(ApplicationContext, GetType()));
							ServiceCompat.StartForeground(this, notificationId, notification, (int)ForegroundService.TypeMediaPlayback);
							isForeground = true;
						}
					}
					else if (isForeground)
					{
						// Passing false leaves the paused notification visible while allowing the
						// system to stop the service.
						StopForeground(false);
						isForeground = false;
					}
				},
				NotificationCancelled = (notificationId, dismissedByUser) =>
				{
					// Cancellation means playback ended or was stopped, so the session is
					// deactivated, the notification removed and the started service stopped.
					session.Active = false;
					StopForeground(true);
					isForeground = false;
					StopSelf();
				},
			};

			// The notification is posted under NotificationId in the NOW_PLAYING channel, which
			// the builder creates with the given name and description resources.
			notificationManager = new PlayerNotificationManager.Builder(ApplicationContext, NotificationId, NotificationChannelId, mediaDescriptionAdapter)
				.SetChannelNameResourceId(Resource.String.playbackChannelName)
				.SetChannelDescriptionResourceId(Resource.String.playbackChannelDescription)
				.SetNotificationListener(notificationListener)
				.Build();

			// We need to set the session token so that bound MediaBrowser can communicate with the service.
			SessionToken = session.SessionToken;
		}

		// Returning a non-null root accepts every client; the root has no children, so clients use
		// the session only for transport control.
		public override BrowserRoot OnGetRoot(string clientPackageName, int clientUid, Bundle rootHints)
		{
			return new BrowserRoot("empty_root", null);
		}

		public override void OnLoadChildren(string parentId, Result result)
		{
			// Sends no children for any parent id, as nothing here is browsable.
			result.SendResult(null);
		}

		public override void OnDestroy()
		{
			// The session is deactivated and released before the player, so controllers stop
			// seeing it before the player goes away.
			session.Active = false;
			session.Release();
			player.Release();

			base.OnDestroy();
		}

		// Only PlayFromMediaId is advertised; the search and URI prepare methods below do nothing.
		long MediaSessionConnector.IPlaybackPreparer.SupportedPrepareActions => PlaybackStateCompat.ActionPlayFromMediaId;

		void MediaSessionConnector.IPlaybackPreparer.OnPrepare(bool playWhenReady)
		{
			OnPrepare(playWhenReady);
		}

		// Called when MediaBrowserCompat.TransportControls.PrepareFromMediaId is invoked
		void MediaSessionConnector.IPlaybackPreparer.OnPrepareFromMediaId(string mediaId, bool playWhenReady, Bundle extras)
		{
			Log.Debug(Tag, "OnPrepareFromMediaId");
			// The media id is checked only for null; the item itself comes from the JSON that
			// MediaPlayer.SetItem stores under "item.json" in the extras, so both sides must use
			// the same key.
			currentItem = mediaId != null ? JsonConvert.DeserializeObject<IMediaPlayer.Item>(extras.GetString("item.json")) : null;
			// The navigator gets the same item, so the session metadata (id, title, artwork)
			// describes what is about to play.
			navigator.CurrentItem = currentItem;
			OnPrepare(playWhenReady);
		}

		void MediaSessionConnector.IPlaybackPreparer.OnPrepareFromSearch(string query, bool playWhenReady, Bundle extras)
		{
		}

		void MediaSessionConnector.IPlaybackPreparer.OnPrepareFromUri(Android.Net.Uri uri, bool playWhenReady, Bundle extras)
		{
		}

		// Returning false tells the connector that no custom command is handled here.
		bool MediaSessionConnector.ICommandReceiver.OnCommand(IPlayer player, string command, Bundle extras, ResultReceiver cb)
		{
			return false;
		}

		// Called when MediaControllerCompat.TransportControls.Prepare is invoked.
		private void OnPrepare(bool playWhenReady)
		{
			// With no item, a prepare request stops the player instead of replaying the previous
			// source.
			if (currentItem != null)
			{
				// Set the media source to be played.
				var mediaSource = CreateSourceForItem(currentItem);
				player.PlayWhenReady = playWhenReady;
				// Passing true resets the position, so a new item always starts at zero.
				player.SetMediaSource(mediaSource, true);
				// Prepare the player.
				player.Prepare();
			}
			else
			{
				player.Stop();
			}
		}

		// Creates a MediaSource instance based on a media item.
		private IMediaSource CreateSourceForItem(IMediaPlayer.Item item)
		{
			// Only the asset URL feeds the player; title and artwork reach the session through
			// QueueNavigator rather than through the media item.
			var mediaItem = new MediaItem.Builder()
				.SetUri(item.AssetUrl)
				.Build();

			return mediaSourceFactory.CreateMediaSource(mediaItem);
		}

		// An event listener that propagates events to the enclosing service.
		private class PlayerEventListener : Java.Lang.Object, IPlayer.IListener
		{
			/// <summary>
			/// Receives playWhenReady and an IPlayer state constant; OnCreate uses the state to
			/// attach or detach the notification.
			/// </summary>
			public Action<bool, int> PlayerStateChanged { get; set; }
			public Action<PlaybackException> PlayerError { get; set; }

			void IPlayer.IListener.OnAudioAttributesChanged(AudioAttributes audioAttributes)
			{
			}

			void IPlayer.IListener.OnAudioSessionIdChanged(int audioSessionId)
			{
			}

			void IPlayer.IListener.OnAvailableCommandsChanged(IPlayer.Commands availableCommands)
			{
			}

			void IPlayer.IListener.OnCues(CueGroup cueGroup)
			{
			}

			void IPlayer.IListener.OnDeviceInfoChanged(DeviceInfo deviceInfo)
			{
			}

			void IPlayer.IListener.OnDeviceVolumeChanged(int volume, bool muted)
			{
			}

			void IPlayer.IListener.OnEvents(IPlayer player, IPlayer.Events events)
			{
			}

			void IPlayer.IListener.OnIsLoadingChanged(bool isLoading)
			{
			}

			void IPlayer.IListener.OnIsPlayingChanged(bool isPlaying)
			{
			}

			void IPlayer.IListener.OnLoadingChanged(bool isLoading)
			{
			}

			void IPlayer.IListener.OnMaxSeekToPreviousPositionChanged(long maxSeekToPreviousPositionMs)
			{
			}

			void IPlayer.IListener.OnMediaItemTransition(MediaItem mediaItem, int reason)
			{
			}

			void IPlayer.IListener.OnMediaMetadataChanged(MediaMetadata mediaMetadata)
			{
			}

			void IPlayer.IListener.OnMetadata(Metadata metadata)
			{
			}

			void IPlayer.IListener.OnPlaybackParametersChanged(PlaybackParameters playbackParameters)
			{
			}

			void IPlayer.IListener.OnPlaybackStateChanged(int playbackState)
			{
			}

			void IPlayer.IListener.OnPlaybackSuppressionReasonChanged(int playbackSuppressionReason)
			{
			}

			void IPlayer.IListener.OnPlayerError(PlaybackException error)
			{
				PlayerError?.Invoke(error);
			}

			void IPlayer.IListener.OnPlayerErrorChanged(PlaybackException error)
			{
			}

			void IPlayer.IListener.OnPlayerStateChanged(bool playWhenReady, int playbackState)
			{
				PlayerStateChanged?.Invoke(playWhenReady, playbackState);
			}

			void IPlayer.IListener.OnPlaylistMetadataChanged(MediaMetadata mediaMetadata)
			{
			}

			void IPlayer.IListener.OnPlayWhenReadyChanged(bool playWhenReady, int reason)
			{
			}

			void IPlayer.IListener.OnPositionDiscontinuity(int reason)
			{
			}

			void IPlayer.IListener.OnRenderedFirstFrame()
			{
			}

			void IPlayer.IListener.OnRepeatModeChanged(int repeatMode)
			{
			}

			void IPlayer.IListener.OnSeekBackIncrementChanged(long seekBackIncrementMs)
			{
			}

			void IPlayer.IListener.OnSeekForwardIncrementChanged(long seekForwardIncrementMs)
			{
			}

			void IPlayer.IListener.OnShuffleModeEnabledChanged(bool shuffleModeEnabled)
			{
			}

			void IPlayer.IListener.OnSkipSilenceEnabledChanged(bool skipSilenceEnabled)
			{
			}

			void IPlayer.IListener.OnSurfaceSizeChanged(int width, int height)
			{
			}

			void IPlayer.IListener.OnTimelineChanged(Timeline timeline, int reason)
			{
			}

			void IPlayer.IListener.OnTracksChanged(Tracks tracks)
			{
			}

			void IPlayer.IListener.OnTrackSelectionParametersChanged(TrackSelectionParameters parameters)
			{
			}

			void IPlayer.IListener.OnVideoSizeChanged(VideoSize videoSize)
			{
			}

			void IPlayer.IListener.OnVolumeChanged(float volume)
			{
			}
		}

		// Provides information about the currently playing medium and actions to launch the user interface,
		// as well as a large bitmap for the artwork to display.
		private class MediaDescriptionAdapter : Java.Lang.Object, PlayerNotificationManager.IMediaDescriptionAdapter
		{
			private readonly Context context;
			/// <summary>
			/// A controller on the service's own session, used to read back the metadata the
			/// connector publishes.
			/// </summary>
			private readonly MediaControllerCompat controller;

			/// <summary>
			/// Together with currentBitmap, caches the last loaded artwork so repeated notification
			/// updates for the same URI do not reload it.
			/// </summary>
			private Android.Net.Uri currentUri;
			private Bitmap currentBitmap;

			public MediaDescriptionAdapter(Context context, MediaSessionCompat.Token sessionToken)
			{
				this.context = context;
				controller = new MediaControllerCompat(context, sessionToken);
			}

			public PendingIntent CreateCurrentContentIntent(IPlayer player)
			{
				// Tapping the notification opens the session activity set in OnCreate, the app's
				// launch intent.
				return controller.SessionActivity;
			}

			public ICharSequence GetCurrentContentTextFormatted(IPlayer player)
			{
				return null;
			}

			public ICharSequence GetCurrentContentTitleFormatted(IPlayer player)
			{
				// The title comes from the session metadata, which the connector fills from
				// QueueNavigator's description.
				return controller.Metadata.Description.TitleFormatted;
			}

			/// <summary>
			/// Returns the cached bitmap when the URI is unchanged and loaded; otherwise it starts
			/// an asynchronous Glide load, returns null, and later delivers the bitmap through
			/// callback. For example, a new artwork URI yields null now and the notification is
			/// updated once Glide finishes; the next call for that URI returns the cached bitmap.
			/// </summary>
			public Bitmap GetCurrentLargeIcon(IPlayer player, PlayerNotificationManager.BitmapCallback callback)
			{
				var iconUri = controller.Metadata.Description.IconUri;
				if (iconUri == null)
				{
					currentUri = null;
					currentBitmap?.Dispose();
					currentBitmap = null;
					return null;
				}

				// currentUri is set before the load finishes while currentBitmap stays null until
				// then, so another request for the same URI during the load starts a second load.
				if (iconUri.ToString() != currentUri?.ToString() || currentBitmap == null)
				{
					currentUri = iconUri;
					Glide.With(context)
						.AsBitmap()
						.Load(iconUri)
						.Into(new BitmapCallbackTarget(bitmap =>
						{
							// The notification receives the new bitmap first; the previous bitmap
							// is disposed only after that, when the cache switches over.
							callback.OnBitmap(bitmap);
							currentBitmap?.Dispose();
							currentBitmap = bitmap;
						}));
				}
				else
				{
					return currentBitmap;
				}

				return null;
			}

			public ICharSequence GetCurrentSubTextFormatted(IPlayer player)
			{
				return null;
			}

			private class BitmapCallbackTarget : CustomTarget
			{
				private readonly Action<Android.Graphics.Bitmap> onBitmpaReady;

				public BitmapCallbackTarget(Action<Android.Graphics.Bitmap> onBitmpaReady)
				{
					this.onBitmpaReady = onBitmpaReady;
				}

				public override void OnLoadCleared(Android.Graphics.Drawables.Drawable p0)
				{
				}

				public override void OnResourceReady(Java.Lang.Object resource, Bumptech.Glide.Request.Transition.ITransition transition)
				{
					// The cast holds because the request was built with AsBitmap().
					onBitmpaReady?.Invoke((Android.Graphics.Bitmap)resource);
				}
			}
		}

		private class NotificationListener : Java.Lang.Object, PlayerNotificationManager.INotificationListener
		{
			public void OnNotificationCancelled(int notificationId, bool dismissedByUser)
			{
				NotificationCancelled?.Invoke(notificationId, dismissedByUser);
			}

			public void OnNotificationPosted(int notificationId, Notification notification, bool ongoing)
			{
				NotificationPosted?.Invoke(notificationId, notification, ongoing);
			}

			/// <summary>
			/// Nothing is done on start; foreground handling happens in NotificationPosted, which
			/// also reports whether the notification is ongoing.
			/// </summary>
			public void OnNotificationStarted(int notificationId, Notification notification)
			{
			}

			public Action<int, Notification, bool> NotificationPosted { get; set; }
			public Action<int, bool> NotificationCancelled { get; set; }
		}

		private class QueueNavigator : TimelineQueueNavigator
		{
			/// <summary>
			/// TimelineQueueNavigator builds the session queue from the player's timeline and asks
			/// GetMediaDescription for each window.
			/// </summary>
			public QueueNavigator(MediaSessionCompat mediaSession) : base(mediaSession)
			{
			}

			public IMediaPlayer.Item CurrentItem { get; set; }

			/// <summary>
			/// Every window index gets the description of CurrentItem, since only one item is ever
			/// set as the source; null means no description.
			/// </summary>
			public override MediaDescriptionCompat GetMediaDescription(IPlayer player, int windowIndex)
			{
				var mediaMetadata = CurrentItem;
				if (mediaMetadata == null)
					return null;

				// The media id set here is what MediaPlayer.UpdateCurrentItem compares against its
				// pending item.
				return new MediaDescriptionCompat.Builder()
					.SetMediaId(mediaMetadata.Id)
					.SetTitle(mediaMetadata.Title)
					.SetIconUri(!string.IsNullOrEmpty(mediaMetadata.ArtworkUrl) ? Android.Net.Uri.Parse(mediaMetadata.ArtworkUrl) : null)
					.Build();
				}
		}
	}
}
