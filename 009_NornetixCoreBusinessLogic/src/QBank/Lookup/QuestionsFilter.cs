/*
 * Holds named filter values that TestConstructionService sends as lookup filters when it selects
 * questions.
 */
using Nornetix.Core.Data.QBank;
using System.Collections.Generic;

namespace Nornetix.Core.BusinessLogic.QBank.Lookup
{
    public class QuestionsFilter
    {
        public IDictionary<string, object> Values { get; } = new Dictionary<string, object>();
    }
}
