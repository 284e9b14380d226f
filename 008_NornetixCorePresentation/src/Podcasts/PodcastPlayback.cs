/*
 * Tracks one podcast item's state against a shared media player: whether the player's current item
 * is this one (Active), whether it is playing, and its time position. Between lifecycle start and
 * stop, Watch subscribes to the player's current item; when its Id matches this item, it also
 * subscribes to status and time streams, otherwise it marks the item inactive. Play first makes
 * the item current in the shared context and, if needed, loads it into the player; Pause and
 * player-side seeking act only while Active. The sync counter suppresses incoming time updates
 * while a seek issued here is still pending, so the UI position is not overwritten by a stale one.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Nornetix.Core.Presentation.Media;
using System;

namespace Nornetix.Core.Presentation.Podcasts
{
	public class PodcastPlayback : ObservableObject, ILifecycleObserver
    {
        /// <summary>
        /// Replaced by SetItem; compared to the player's current item by Id.
        /// </summary>
        IMediaPlayer.Item item;
        readonly IMediaPlayer player;
        readonly IPodcastPlaybackContext context;

        /// <summary>
        /// True between lifecycle OnStart and OnStop/Destroy; SetItem only resubscribes while it is
        /// set.
        /// </summary>
        bool running;
        bool active;
        bool playing;
        
        IDisposable currentItemObserver;
        IDisposable statusObserver;
        IDisposable timeObserver;
        TimeInfo time;
        /// <summary>
        /// Number of seeks sent by SeekTo that have not reported completion; incremented before
        /// each seek, decremented in its callback.
        /// </summary>
        int sync;

        public PodcastPlayback(IMediaPlayer.Item item, IMediaPlayer player, IPodcastPlaybackContext context)
        {
            this.item = item;
            this.player = player;
            this.context = context;
        }

        /// <summary>
        /// When true, playing an inactive item resumes from the last known Time.Current instead of
        /// from 0.
        /// </summary>
        public bool ContinueOnActivate { get; set; }

        public bool Active 
        {
            get { return active; }
            set
            {
                SetAndRaiseIfChanged(ref active, value);
            }
        }

        public bool Playing 
        {
            get { return playing; }
            private set
            {
                SetAndRaiseIfChanged(ref playing, value);
            }
        }

        public TimeInfo Time
        {
            get { return time; }
            private set
            {
                SetAndRaiseIfChanged(ref time, value);
            }
        }

        public void SeekTo(double position)
        {
            // Local time is updated immediately, keeping the duration; when inactive the player is
            // not touched and this position is only what Play may resume from.
            Time = new TimeInfo(Time.Duration, position);

            if (Active)
            {
                sync++;
                player.SeekTo(position, () => sync--);
            }
        }

        public void Play()
        {
            // Set before anything else so the context sees every play request, including ones on
            // an already active item.
            context.Current = item;

            if (!Active)
            {
                player.SetItem(item);
                // Example: ContinueOnActivate true and Time.Current 120 gives SetItem then
                // SeekTo(120); with false, or Current 0, no seek is sent.
                var lastPosition = ContinueOnActivate ? Time.Current : 0;
                if (lastPosition > 0)
                {
                    player.SeekTo(lastPosition, null);
                }
            }
            else
            {
                // Reset to start if end of podcast is reached
                if (Time.Current >= Time.Duration)
                {
                    player.SeekTo(0, null);
                }
            }

            player.Play();
        }

        public void Pause()
        {
            // An inactive item's player is busy with some other item, so pausing here would pause
            // that one; the call is ignored instead.
            if (Active)
            {
                player.Pause();
            }
        }

        public void Toggle()
        {
            // Playing is only updated while Active, so an inactive item always reads false and
            // Toggle plays it.
            if (Playing)
            {
                Pause();
            }
            else
            {
                Play();
            }
        }
            
        public void Destroy()
        {
            // Clearing running keeps a later SetItem from resubscribing after destruction.
            Reset();
            running = false;
        }

        /// <summary>
        /// Drops all subscriptions and resets time to (duration, 0) before swapping the item, then
        /// resubscribes if running so Active is re-evaluated for the new item.
        /// </summary>
        public void SetItem(IMediaPlayer.Item item, double duration = 0)
        {
            Reset();
            Time = new TimeInfo(duration, 0);
            this.item = item;

            if (running)
            {
                Watch();
            }
        }

        void ILifecycleObserver.OnStart()
        {
            running = true;
            Watch();
        }

        void ILifecycleObserver.OnStop()
        {
            Reset();
            running = false;
        }

        void Watch()
        {
            // Each current-item change first disposes the previous status and time subscriptions,
            // so at most one set is live.
            currentItemObserver = player.CurrentItem.Subscribe(playingItem =>
            {
                statusObserver?.Dispose();
                statusObserver = null;

                timeObserver?.Dispose();
                timeObserver = null;

                // A null item, an idle player or a different Id all leave this item inactive and
                // not playing.
                if (item == null || playingItem == null || playingItem.Id != item.Id)
                {
                    Active = false;
                    Playing = false;
                    return;
                }

                Active = true;
                // Every status other than Paused counts as playing.
                statusObserver = player.Status.Subscribe(status => Playing = status != IMediaPlayer.PlaybackStatus.Paused);

                sync = 0;
                timeObserver = player.TimeInfo.Subscribe(info =>
                {
                    // Updates with a zero duration are skipped, as are all updates while a seek
                    // from SeekTo is pending.
                    if (sync == 0 && info.Duration != 0)
                    {
                        Time = new TimeInfo(info.Duration, info.CurrentTime);
                    }
                });
            });
        }

        /// <summary>
        /// Only subscriptions are disposed; Active and Playing keep their last values.
        /// </summary>
        void Reset()
        {
            statusObserver?.Dispose();
            statusObserver = null;

            timeObserver?.Dispose();
            timeObserver = null;

            currentItemObserver?.Dispose();
            currentItemObserver = null;
        }

        public struct TimeInfo
        {
            public TimeInfo(double duration, double current)
            {
                Duration = duration;
                Current = current;
            }

            public double Duration { get; set; }

            public double Current { get; set; }

            /// <summary>
            /// Example: Current 30 and Duration 120 give 0.25; a zero duration gives 0 instead of
            /// dividing by zero.
            /// </summary>
            public double Progress { get => Duration != 0 ? Current / Duration : 0; }
        }
    }
}
