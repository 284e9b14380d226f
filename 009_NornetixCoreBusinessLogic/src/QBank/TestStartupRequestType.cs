namespace Nornetix.Core.BusinessLogic.QBank
{
    /// <summary>
    /// Stored as an int.
    /// </summary>
    public enum TestStartupRequestType: int
    {
        /// <summary>
        /// Requested startup in default or custom mode.
        /// </summary>
        Default = 0,

        /// <summary>
        /// Requested startup in 'Pass' mode.
        /// </summary>
        Pass = 1,

        /// <summary>
        /// Requested startup in 'Pass' mode with the resident flag set.
        /// </summary>
        PassResident = 2
    }
}
