namespace Nornetix.Core.Infrastructure.Analytics
{
    /// <summary>
    /// Marks a view model that is shown as a screen of its own; screens that report themselves to
    /// analytics also implement ITrackable.
    /// </summary>
    public interface IScreen
    {
    }
}
