namespace Nornetix.Core.Data.QBank
{
    /// <summary>
    /// Actually...ExamModifier but dont want to confuse or not consistent with order of ExamType
    /// </summary>

    public enum TestExamType
    {
        /// <summary>
        /// Value 7 is unused; Benchmark is 8.
        /// </summary>
        Default = 0,
        Milestone = 1,
        Specialty = 2,
        CoreQuiz = 3,
        Custom = 4,
        SAE = 5,
        SmartLearning = 6,
        /// <summary>
        /// Follows the gap at 7; do not assign 7 without checking stored data.
        /// </summary>
        Benchmark = 8,
        ProgramExams = 9,
        Chapter = 10,
        Clinical = 11,
    }
}
