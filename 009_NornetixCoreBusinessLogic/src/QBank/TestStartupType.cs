namespace Nornetix.Core.BusinessLogic.QBank
{
    /// <summary>
    /// Values must match the server's.
    /// </summary>
    public enum TestStartupType : int
    {
        /// <summary>
        /// E.g., QBank has enough questions for this user and no confirmation is required.
        /// </summary>
        NoConfirmationRequired = 0,

        /// <summary>
        /// No need to start a test, the client has to show a confirmation dialoge with information about number of questions left, etc... and confirm inciated version.
        /// </summary>
        ConfirmationRequired = 1,

        /// <summary>
        /// If the member has more than one of mutually exclusive subscriptions, e.g., both resident and non-resident,
        /// the user can explicitly chose one specific version of the test to start, e.g. for NTRE pass the user can chose
        /// to start either a resident or not a resident version.
        /// </summary>
        Multiple = 2
    }
}
