/*
 * Input for creating a personal test: name, execution mode, optional time per question, question
 * count and an optional filter. TestConstructionService maps these onto a construction request.
 */
using Nornetix.Core.BusinessLogic.QBank.Lookup;
using Nornetix.Core.Data;
using Nornetix.Core.Data.QBank;

namespace Nornetix.Core.BusinessLogic.QBank.TestConstruction
{
    public class PersonalTestDefinition
    {
        public string TestName { get; set; }

        public TestExecutionMode ExecutionMode { get; set; }
        public int? TimePerQuestion { get; set; }

        public int NumberOfQuestions { get; set; }
        public QuestionsFilter QuestionsFilter { get; set; }
    }
}
