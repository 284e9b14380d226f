namespace Nornetix.Core.BusinessLogic.OfflineContent.Enums
{
    /// <remarks>The mobile project has a similar open enumeration.</remarks>
    public enum OfflineContentType : int
    {
        /// <summary>
        /// Topics is 0, so a default value means Topics.
        /// </summary>
        Topics = 00,
        QBank = 01,
    }
}
