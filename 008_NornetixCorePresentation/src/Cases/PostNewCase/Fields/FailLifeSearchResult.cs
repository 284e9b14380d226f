/*
 * Failed search outcome, carrying the query and the exception that was raised.
 */
using System;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields
{
    public class FailLifeSearchResult : LifeSearchResult
    {
        public Exception Exception { get; set; }
    }
}
