/*
 * Client-side player that connects to MediaPlaybackService through a MediaBrowserCompat and
 * exposes its session as observables. Commands go through the controller's transport controls once
 * the connection has created the controller; until then they are dropped. Controller callbacks
 * push the playback status, the current item and the position and duration into subjects, and
 * while playing a one-second timer refreshes the time info. SetItem keeps the requested item in
 * next and only publishes it as the current item once session metadata with the same media id
 * arrives.
 */
using Android.Content;
using Android.OS;
using Android.Support.V4.Media;
using Android.Support.V4.Media.Session;
using Android.Util;
using Newtonsoft.Json;
using Nornetix.Core.Presentation.Media;
using System;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;

namespace Nornetix.UI.Droid.Features.Media
{
	public class MediaPlayer : IMediaPlayer
	{
		private const string Tag = nameof(MediaPlayer);

		private readonly MediaBrowserCompat browser;
		/// <summary>
		/// Null until the browser connects, so every command checks it first.
		/// </summary>
		private MediaControllerCompat controller;
		/// <summary>
		/// The item requested by SetItem but not yet confirmed by session metadata.
		/// </summary>
		private IMediaPlayer.Item next;

		private readonly BehaviorSubject<IMediaPlayer.Item> currentItem = new BehaviorSubject<IMediaPlayer.Item>(null);
		private readonly BehaviorSubject<IMediaPlayer.PlaybackStatus> playbackStatus = new BehaviorSubject<IMediaPlayer.PlaybackStatus>(IMediaPlayer.PlaybackStatus.Paused);

		private readonly Subject<IMediaPlayer.PlaybackTimeInfo> timeInfo = new Subject<IMediaPlayer.PlaybackTimeInfo>();
		/// <summary>
		/// Assigning a new disposable disposes the previous timer, so at most one interval
		/// subscription runs.
		/// </summary>
		private SerialDisposable timeObserver = new SerialDisposable();

		public MediaPlayer()
		{
			var callback = new ConnectionCallback
			{
				Connected = () =>
				{
					Log.Debug(Tag, "OnConnected");
					controller = new MediaControllerCompat(Android.App.Application.Context, browser.SessionToken);

					var callback = new ControllerCallback
					{
						PlaybackStateChanged = state =>
						{
							Log.Debug(Tag, $"OnPlaybackStateChanged: {state.State}");
							// Playback state can arrive before or with the metadata, so both
							// callbacks try to confirm the pending item.
							UpdateCurrentItem();
							var status = GetPlaybackStatus(state);
							playbackStatus.OnNext(status);

							UpdateTimeInfo();
							// While playing, a timer on the task pool refreshes time info each
							// second and is marshalled back to the context captured at the
							// callback; any other status assigns null, which disposes the timer.
							timeObserver.Disposable = status == IMediaPlayer.PlaybackStatus.Playing
								? Observable.Interval(TimeSpan.FromSeconds(1), TaskPoolScheduler.Default)
									.ObserveOn(SynchronizationContext.Current)
									.Subscribe(_ => UpdateTimeInfo())
								: null;
						},
						MetadataChanged = metadata =>
						{
							Log.Debug(Tag, $"OnMetadataChanged: MediaId={metadata.Description.MediaId}");
							UpdateCurrentItem();
							UpdateTimeInfo();
						}
					};

					controller.RegisterCallback(callback);
				}
			};

			browser = new MediaBrowserCompat(Android.App.Application.Context, new ComponentName(Android.App.Application.Context, Java.Lang.Class.FromType(typeof(MediaPlaybackService))), callback, null);
			browser.Connect();

			CurrentItem = currentItem;
			// The subject starts at Paused, and repeated statuses are filtered out, so subscribers
			// only see changes.
			Status = playbackStatus.DistinctUntilChanged();
			TimeInfo = Observable.Create<IMediaPlayer.PlaybackTimeInfo>(observer =>
			{
				// Each subscriber first gets a snapshot; before connection the controller is null
				// and GetTimeInfo yields 0 for both position and duration.
				observer.OnNext(GetTimeInfo(controller?.PlaybackState, controller?.Metadata));
				return timeInfo.Subscribe(observer);
			});
		}

		public IObservable<IMediaPlayer.Item> CurrentItem { get; }
		public IObservable<IMediaPlayer.PlaybackStatus> Status { get; }
		public IObservable<IMediaPlayer.PlaybackTimeInfo> TimeInfo { get; }

		public void Pause()
		{
			controller?.GetTransportControls().Pause();
		}

		public void Play()
		{
			controller?.GetTransportControls().Play();
		}

		public void SeekTo(double time, Action callback = null)
		{
			// Seconds become whole milliseconds by truncation, for example 12.3456 s gives 12345
			// ms.
			var position = (long)(time * 1000);
			var duration = controller?.Metadata?.GetLong(MediaMetadataCompat.MetadataKeyDuration) ?? 0;
			Log.Debug(Tag, $"{nameof(SeekTo)}: {position}/{duration} ms");

			controller?.GetTransportControls().SeekTo(position);

			// The callback runs right after the seek command is sent, not when the seek completes.
			callback?.Invoke();
		}

		public void SetItem(IMediaPlayer.Item item)
		{
			if (item != null)
			{
				var bundle = new Bundle();
				// The service reads the item back from this key in OnPrepareFromMediaId.
				bundle.PutString("item.json", JsonConvert.SerializeObject(item));
				// Set first: the controller may tell the new item's metadata before PlayFromMediaId returns.
				next = item;
				controller?.GetTransportControls().Stop();
				controller?.GetTransportControls().PlayFromMediaId(item.Id, bundle);
			}
		}

		public void Skip(double interval, Action callback = null)
		{
		}

		public void Toggle()
		{
			if (controller == null)
			{
				Log.Warn(Tag, $"Ignore {nameof(Toggle)}() call while not connected to media session");
				return;
			}

			// Only Paused plays; Playing and Waiting (for example buffering) both pause.
			if (GetPlaybackStatus(controller.PlaybackState) == IMediaPlayer.PlaybackStatus.Paused)
				controller.GetTransportControls().Play();
			else
				controller.GetTransportControls().Pause();
		}

		private void UpdateCurrentItem()
		{
			var mediaId = controller.Metadata?.Description.MediaId;
			// The pending item is emitted once and cleared, so metadata for another id, or null
			// metadata, changes nothing. For example, SetItem with id "a" emits "a" only when
			// metadata with MediaId "a" arrives.
			if (next != null && next.Id == mediaId)
			{
				currentItem.OnNext(next);
				next = null;
			}
		}

		private void UpdateTimeInfo()
		{
			var info = GetTimeInfo(controller.PlaybackState, controller.Metadata);
			timeInfo.OnNext(info);
		}

		/// <summary>
		/// Paused, stopped, none and error all count as Paused, playing as Playing, and every other
		/// state, such as buffering or connecting, as Waiting.
		/// </summary>
		private static IMediaPlayer.PlaybackStatus GetPlaybackStatus(PlaybackStateCompat state)
		{
			var status = IMediaPlayer.PlaybackStatus.Waiting;

			if (state.State == PlaybackStateCompat.StatePaused || state.State == PlaybackStateCompat.StateStopped
				|| state.State == PlaybackStateCompat.StateNone || state.State == PlaybackStateCompat.StateError)
			{
				status = IMediaPlayer.PlaybackStatus.Paused;
			}
			else if (state.State == PlaybackStateCompat.StatePlaying)
			{
				status = IMediaPlayer.PlaybackStatus.Playing;
			}

			return status;
		}

		private static IMediaPlayer.PlaybackTimeInfo GetTimeInfo(PlaybackStateCompat state, MediaMetadataCompat metadata)
		{
			// Milliseconds become seconds, for example 90500 ms gives 90.5; missing state or
			// metadata gives 0, and negative values are clamped to 0.
			var position = (state?.Position ?? 0) / 1000.0;
			var duration = (metadata?.GetLong(MediaMetadataCompat.MetadataKeyDuration) ?? 0) / 1000.0;
			position = Math.Max(0, position);
			duration = Math.Max(0, duration);

			var info = new IMediaPlayer.PlaybackTimeInfo
			{
				CurrentTime = position,
				Duration = duration,
			};
			return info;
		}

		private class ConnectionCallback : MediaBrowserCompat.ConnectionCallback
		{
			public Action Connected { get; set; }

			public override void OnConnected()
			{
				Connected?.Invoke();
			}

			public override void OnConnectionFailed()
			{
				Log.Debug(Tag, $"{nameof(OnConnectionFailed)}");
			}

			public override void OnConnectionSuspended()
			{
				Log.Debug(Tag, $"{nameof(OnConnectionSuspended)}");
			}
		}

		private class ControllerCallback : MediaControllerCompat.Callback
		{
			public Action<PlaybackStateCompat> PlaybackStateChanged { get; set; }
			public Action<MediaMetadataCompat> MetadataChanged { get; set; }


			public override void OnPlaybackStateChanged(PlaybackStateCompat state)
			{
				PlaybackStateChanged?.Invoke(state);
			}

			public override void OnMetadataChanged(MediaMetadataCompat metadata)
			{
				MetadataChanged?.Invoke(metadata);
			}
		}
	}
}
