namespace Nornetix.Core.Data.Cases.PostNewCase
{
    /// <summary>
    /// don't change order of enum, add new values at the end<br/>
    /// </summary>
    [HasUndefined]
    public enum VideoType
    {
        /// <summary>
        /// Values are explicit, so the order note guards only the meaning of the numbers.
        /// </summary>
        Undefined = 0,
        PatientVideo = 1,
        TechniqueVideo = 2,
        MRIVideo = 3,
        CTVideo = 4
    }
}
