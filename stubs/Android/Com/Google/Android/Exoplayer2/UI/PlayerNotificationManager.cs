// Stand-in of ExoPlayer for this project: com.google.android.exoplayer2.ui.PlayerNotificationManager.
// While it has a player it posts the player's notification (title, content intent and large icon
// from the description adapter), ongoing while the player is to play, again on each change of the
// player; when the player is taken away it cancels it. Nothing reaches a status bar.
using Android.App;
using Android.Content;
using Android.Graphics;

namespace Com.Google.Android.Exoplayer2.UI
{
    public sealed class PlayerNotificationManager : Java.Lang.Object
    {
        readonly int notificationId;
        readonly IMediaDescriptionAdapter mediaDescriptionAdapter;
        readonly INotificationListener notificationListener;
        readonly PlayerListener playerListener;
        IPlayer player;
        Notification notification;

        PlayerNotificationManager(Builder builder)
        {
            notificationId = builder.NotificationId;
            ChannelId = builder.ChannelId;
            ChannelNameResourceId = builder.ChannelNameResourceId;
            ChannelDescriptionResourceId = builder.ChannelDescriptionResourceId;
            mediaDescriptionAdapter = builder.MediaDescriptionAdapter;
            notificationListener = builder.NotificationListener;
            playerListener = new PlayerListener(this);
        }

        /// <summary>
        /// The channel values are only stored in this stub; ExoPlayer's Builder creates the
        /// notification channel from them.
        /// </summary>
        public string ChannelId { get; }

        public int ChannelNameResourceId { get; }

        public int ChannelDescriptionResourceId { get; }

        // The notification is posted from the player's events: the player tells the new listener
        // of the change that is being told, after its earlier listeners.
        public void SetPlayer(IPlayer player)
        {
            if (this.player == player)
                return;
            this.player?.RemoveListener(playerListener);
            this.player = player;
            if (player != null)
            {
                player.AddListener(playerListener);
            }
            else if (notification != null)
            {
                notification = null;
                notificationListener?.OnNotificationCancelled(notificationId, false);
            }
        }

        void Post()
        {
            if (player == null)
                return;
            var posted = notification = new Notification
            {
                ContentTitle = mediaDescriptionAdapter.GetCurrentContentTitleFormatted(player),
                ContentIntent = mediaDescriptionAdapter.CreateCurrentContentIntent(player),
            };
            // A bitmap given later only changes this notification object; unlike ExoPlayer, the
            // listener is not told again.
            posted.LargeIcon = mediaDescriptionAdapter.GetCurrentLargeIcon(player, new BitmapCallback(bitmap => posted.LargeIcon = bitmap));
            var ongoing = player.PlayWhenReady && (player.PlaybackState == IPlayer.StateReady || player.PlaybackState == IPlayer.StateBuffering);
            notificationListener?.OnNotificationPosted(notificationId, posted, ongoing);
        }

        public interface IMediaDescriptionAdapter
        {
            PendingIntent CreateCurrentContentIntent(IPlayer player);

            Java.Lang.ICharSequence GetCurrentContentTitleFormatted(IPlayer player);

            Bitmap GetCurrentLargeIcon(IPlayer player, BitmapCallback callback);
        }

        public interface INotificationListener
        {
            void OnNotificationCancelled(int notificationId, bool dismissedByUser);

            void OnNotificationPosted(int notificationId, Notification notification, bool ongoing);
        }

        // Where a large icon loaded later goes: onto the notification it was asked for.
        public sealed class BitmapCallback : Java.Lang.Object
        {
            readonly Action<Bitmap> onBitmap;

            internal BitmapCallback(Action<Bitmap> onBitmap) => this.onBitmap = onBitmap;

            public void OnBitmap(Bitmap bitmap) => onBitmap(bitmap);
        }

        sealed class PlayerListener : Java.Lang.Object, IPlayer.IListener
        {
            readonly PlayerNotificationManager manager;

            public PlayerListener(PlayerNotificationManager manager) => this.manager = manager;

            /// <summary>
            /// Only this event reposts in this stub; ExoPlayer's manager also updates on position,
            /// timeline and other player events.
            /// </summary>
            void IPlayer.IListener.OnPlayerStateChanged(bool playWhenReady, int playbackState) => manager.Post();
        }

        public sealed class Builder : Java.Lang.Object
        {
            public Builder(Context context, int notificationId, string channelId, IMediaDescriptionAdapter mediaDescriptionAdapter)
            {
                NotificationId = notificationId;
                ChannelId = channelId;
                MediaDescriptionAdapter = mediaDescriptionAdapter;
            }

            internal int NotificationId { get; }

            internal string ChannelId { get; }

            internal IMediaDescriptionAdapter MediaDescriptionAdapter { get; }

            internal int ChannelNameResourceId { get; private set; }

            internal int ChannelDescriptionResourceId { get; private set; }

            internal INotificationListener NotificationListener { get; private set; }

            public Builder SetChannelNameResourceId(int channelNameResourceId)
            {
                ChannelNameResourceId = channelNameResourceId;
                return this;
            }

            public Builder SetChannelDescriptionResourceId(int channelDescriptionResourceId)
            {
                ChannelDescriptionResourceId = channelDescriptionResourceId;
                return this;
            }

            public Builder SetNotificationListener(INotificationListener notificationListener)
            {
                NotificationListener = notificationListener;
                return this;
            }

            public PlayerNotificationManager Build() => new PlayerNotificationManager(this);
        }
    }
}
