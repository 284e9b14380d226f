/*
 * Holds a study-plan day's specialty, per-kind content counts and exam entries, all writable only
 * inside the assembly. `ExamEntry` pairs an exam's number and type with a specialty id.
 */
using System.Collections.Generic;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.QBank;

namespace Nornetix.Core.Presentation.StudyPlans
{
    public class DaySummary
    {
        public ObjectLink? Specialty { get; internal set; }

        public int TopicsCount { get; internal set; }

        public int QuestionsCount { get; internal set; }

        public int TechniquesCount { get; internal set; }

        public int ArticlesCount { get; internal set; }

        public int VideosCount { get; internal set; }

        public int CasesCount { get; internal set; }

        public int LinksCount { get; internal set; }

        public IList<ExamEntry> Exams { get; internal set; }

        /// <summary>
        /// True when any content count is positive. `Exams` is not consulted, so a day whose only
        /// items are exams reports no content.
        /// </summary>
        public bool HasContent() =>
            TopicsCount > 0 ||
            QuestionsCount > 0 ||
            TechniquesCount > 0 ||
            ArticlesCount > 0 ||
            VideosCount > 0 ||
            CasesCount > 0 ||
            LinksCount > 0;
    }

    public class ExamEntry
    {
        public int Number { get; internal set; }

        public TestExamType ExamType { get; internal set; }

        public string SpecialtyId { get; internal set; }
    }
}
