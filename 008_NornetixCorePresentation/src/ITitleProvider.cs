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
}
