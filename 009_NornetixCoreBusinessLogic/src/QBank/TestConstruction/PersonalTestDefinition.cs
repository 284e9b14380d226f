using Nornetix.Core.BusinessLogic.Extensions;
using Nornetix.Core.BusinessLogic.QBank.Extensions;
using Nornetix.Core.BusinessLogic.QBank.Lookup;
using Nornetix.Core.Data;
using Nornetix.Core.Data.Extensions;
using Nornetix.Core.Data.QBank;
using Nornetix.Core.Data.QBank.Annotations;
using Nornetix.Core.Data.QBank.Enumerators;

namespace Nornetix.Core.BusinessLogic.QBank.TestConstruction
{
    /// <summary>
    /// Input for CreatePersonalTest; NumberOfQuestions becomes the bundle size and a null
    /// QuestionsFilter means no filter values.
    /// </summary>
    public class PersonalTestDefinition
    {
        public string TestName { get; set; }

        public TestExecutionMode ExecutionMode { get; set; }
        public int? TimePerQuestion { get; set; }

        public int NumberOfQuestions { get; set; }
        public QuestionsFilter QuestionsFilter { get; set; }
    }
}
