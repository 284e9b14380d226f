/*
 * Declares a media player that publishes its current item, playback status and time as
 * observables. It takes commands to set an item, play, pause, toggle, seek and skip, and seek and
 * skip accept optional callbacks.
 */
namespace Nornetix.Core.Presentation.Media;

public interface IMediaPlayer
{
    IObservable<Item> CurrentItem { get; }
    IObservable<PlaybackStatus> Status { get; }
    IObservable<PlaybackTimeInfo> TimeInfo { get; }

    void SetItem(Item item);
    void Pause();
    void Play();
    void Toggle();

    void SeekTo(double time, Action? callback = null);
    void Skip(double interval, Action? callback = null);

    public class Item
    {
        /// <summary>
        /// Empty has the id "-1" and empty strings, so it serves as a non-null placeholder item.
        /// </summary>
        public static readonly Item Empty = new()
        {
            Id = "-1", Title = string.Empty, ArtworkUrl = string.Empty, AssetUrl = string.Empty
        };

        public string Id { get; set; } = null!;
        public string Title { get; set; } = null!;
        public string AssetUrl { get; set; } = null!;
        public string ArtworkUrl { get; set; } = null!;
    }

    public struct PlaybackTimeInfo
    {
        public double Duration { get; set; }
        public double CurrentTime { get; set; }
    }

    public enum PlaybackStatus
    {
        Paused,
        Waiting,
        Playing
    }
}
