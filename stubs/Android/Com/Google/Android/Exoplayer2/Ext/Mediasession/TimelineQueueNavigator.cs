// Stand-in of ExoPlayer for this project: com.google.android.exoplayer2.ext.mediasession.TimelineQueueNavigator,
// which describes the player's items to the media session (the connector asks it for the current one).
using Android.Support.V4.Media;
using Android.Support.V4.Media.Session;

namespace Com.Google.Android.Exoplayer2.Ext.Mediasession
{
    public abstract class TimelineQueueNavigator : Java.Lang.Object, MediaSessionConnector.IQueueNavigator
    {
        protected TimelineQueueNavigator(MediaSessionCompat mediaSession)
        {
        }

        public abstract MediaDescriptionCompat GetMediaDescription(IPlayer player, int windowIndex);
    }
}
