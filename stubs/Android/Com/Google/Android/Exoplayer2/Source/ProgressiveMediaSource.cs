// Stand-in of ExoPlayer for this project: com.google.android.exoplayer2.source's MediaSource, its
// factory and ProgressiveMediaSource, a media item read from its URI through a data source.
using Com.Google.Android.Exoplayer2.Upstream;

namespace Com.Google.Android.Exoplayer2.Source
{
    public interface IMediaSource
    {
        MediaItem MediaItem { get; }
    }

    public interface IMediaSourceFactory
    {
        IMediaSource CreateMediaSource(MediaItem mediaItem);
    }

    public sealed class ProgressiveMediaSource : Java.Lang.Object, IMediaSource
    {
        ProgressiveMediaSource(MediaItem mediaItem, DefaultHttpDataSource.Factory dataSourceFactory)
        {
            MediaItem = mediaItem;
            DataSourceFactory = dataSourceFactory;
        }

        public MediaItem MediaItem { get; }

        public DefaultHttpDataSource.Factory DataSourceFactory { get; }

        public sealed class Factory : Java.Lang.Object, IMediaSourceFactory
        {
            readonly DefaultHttpDataSource.Factory dataSourceFactory;

            /// <summary>
            /// Takes only a DefaultHttpDataSource.Factory here, where ExoPlayer accepts any
            /// DataSource.Factory.
            /// </summary>
            public Factory(DefaultHttpDataSource.Factory dataSourceFactory) => this.dataSourceFactory = dataSourceFactory;

            public IMediaSource CreateMediaSource(MediaItem mediaItem) => new ProgressiveMediaSource(mediaItem, dataSourceFactory);
        }
    }
}
