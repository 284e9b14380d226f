namespace Nornetix.Core.Data.Cases.PostNewCase
{
    /// <summary>
    /// don't change order of enum, add new values at the end<br/>
    /// </summary>
    [HasUndefined]
    public enum PrivacyLevel
    {
        /// <summary>
        /// Values rise with wider visibility, from Private 1 to Web 4.
        /// </summary>
        Undefined = 0,
        Private = 1,
        Collegues = 2,
        Community = 3,
        Web = 4,
    }
}
