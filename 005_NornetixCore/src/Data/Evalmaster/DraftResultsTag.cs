/*
 * Wraps a single optional date, null when no date is set.
 */
using System;

namespace Nornetix.Core.Data.Evalmaster
{
    public class DraftResultsTag
    {
        public DateTime? Date { get; set; }
    }
}
