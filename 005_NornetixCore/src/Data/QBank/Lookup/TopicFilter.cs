/*
 * Pairs a speciality string with a OneOf array of strings.
 */
namespace Nornetix.Core.Data.QBank.Lookup
{
    /// <summary>
    /// Topic filter
    /// </summary>
    public class TopicFilter
    {
        public string Speciality { get; set; }

        public string[] OneOf { get; set; }
    }
}
