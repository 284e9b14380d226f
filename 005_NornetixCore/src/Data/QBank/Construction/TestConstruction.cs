using Nornetix.Core.Data.Qbank.Construction;
using Nornetix.Core.Data.QBank.Lookup;

namespace Nornetix.Core.Data.QBank.Construction
{
    /// <summary>  
    ///   
    /// </summary>  
    public class GroupTestConstruction
    {
        /// <summary>  
        ///   
        /// </summary>  
        public TestPurpose Purpose { get; set; }

        /// <summary>  
        ///   
        /// </summary>  
        public bool IsTwoWay { get; set; }

        /// <summary>  
        ///   
        /// </summary>  
        public string? TestName { get; set; }

        /// <summary>  
        ///   
        /// </summary>  
        public TestExamType ExamType { get; set; }

        /// <summary>  
        ///   
        /// </summary>  
        public string[] Questions { get; set; } = null!;

        /// <summary>  
        ///   
        /// </summary>  
        public QuestionOrder Order { get; set; }

        /// <summary>  
        ///   
        /// </summary>  
        public int? TimePerQuestion { get; set; }

        /// <summary>  
        ///   
        /// </summary>  
        public string GroupId { get; set; } = null!;
    }

    /// <summary>  
    ///   
    /// </summary>  
    public class PersonalTestConstruction
    {
        /// <summary>  
        ///   
        /// </summary>  
        public string? TestName { get; set; }

        /// <summary>  
        ///   
        /// </summary>  
        public int? TimePerQuestion { get; set; }

        /// <summary>  
        ///   
        /// </summary>  
        public TestExecutionMode ExecutionMode { get; set; }

        /// <summary>  
        ///   
        /// </summary>  
        public QuestionBundleDefinition? QuestionsBundle { get; set; }
    }

    /// <summary>  
    ///   
    /// </summary>  
    public class TestConstructionResult
    {
        /// <summary>  
        ///   
        /// </summary>  
        public string TestCode { get; set; } = null!;
    }
}
