namespace Nornetix.Core.BusinessLogic.OfflineContent
{
    // A simple small interface because can't reference
    // Infrastructure.OfflineManagement from such high level.
    public interface IAppDirectory
    {
        /// <summary>
        /// Root directory of the app, as supplied by the platform implementation.
        /// </summary>
        string AppDirectory { get; }
    }
}
