/*
 * Holds the list of question filters that make up a lookup.
 */
using System.Collections.Generic;

namespace Nornetix.Core.Data.QBank.Lookup
{
    public class QuestionsLookupOptions
    {
        public IList<QuestionFilter> Filters { get; set; }
    }
}
