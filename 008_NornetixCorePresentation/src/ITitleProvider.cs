namespace Nornetix.Core.Presentation
{
    /// <summary>
    /// Lets screens expose a title without a shared base class.
    /// </summary>
    public interface ITitleProvider
    {
        string Title { get; }
    }

    public interface ISubtitleProvider
    {
        string Subtitle { get; }
    }

    /// <summary>
    /// A title shown with a subtitle under it.
    /// </summary>
    public interface ICompositeTitleProvider : ITitleProvider, ISubtitleProvider
    {
    }
}
