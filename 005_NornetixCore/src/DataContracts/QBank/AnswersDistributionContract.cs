/*
 * Counts answers. AnswersPerOption maps integer keys to integer counts, and nothing checks that
 * the counts add up to TotalAnswers.
 */
using System.Collections.Generic;
// ReSharper disable CheckNamespace

namespace Nornetix.Core.DataContracts.QBank
{
    public class AnswersDistributionContract
    {
        public int TotalAnswers { get; set; }

        public Dictionary<int, int> AnswersPerOption { get; set; }
    }
}
