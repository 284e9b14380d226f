namespace Nornetix.Core.Data.QBank.Lookup
{
    /// <summary>
    /// Focus filter
    /// </summary>
    public class FocusFilter
    {
        /// <summary>
        /// Heading
        /// </summary>
        public string Heading { get; set; }

        /// <summary>
        /// Focus values to match; may be null or empty.
        /// </summary>
        public string[] OneOf { get; set; }
    }
}
