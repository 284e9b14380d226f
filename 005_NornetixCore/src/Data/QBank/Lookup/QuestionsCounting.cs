using System.Collections.Generic;

namespace Nornetix.Core.Data.QBank.Lookup
{
    /// <summary>
    /// Question counting result
    /// </summary>
    public class QuestionsCounting
    {
        /// <summary>
        /// Gets filter key-value result
        /// </summary>
        public IDictionary<string, int> Filters { get; } = new Dictionary<string, int>();

        /// <summary>
        /// Gets or sets match all counting
        /// </summary>
        public int MatchAllCount { get; set; }
    }
}
