namespace Nornetix.Core.Data.Cases.PostNewCase
{
    /// <summary>
    /// don't change order of enum, add new values at the end<br/>
    /// </summary>
    [HasUndefined]
    public enum ImageType
    {
        /// <summary>
        /// Only Undefined is numbered; the rest follow as 1 to 5 by position, which is why the
        /// order is fixed.
        /// </summary>
        Undefined = 0,
        Photo,
        Xray,
        CT,
        MRI,
        Other
    }
}
