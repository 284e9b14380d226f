/*
 * Lists the string ids of group resource items. Through GetAll, it also gives the display order
 * that GroupResources uses when ordering resources.
 */
using System.Collections.Generic;

namespace Nornetix.Core.BusinessLogic.Groups
{
    public static class GroupResourceItemIdentifier
    {
        public const string TodoList = "Todo";
        public const string ActiveTest = "ActiveTest";
        public const string Testmaster = "Testmaster";
        public const string Skillmaster = "Skillmaster";
        public const string ResidentEvalmaster = "Evalmaster";
        /// <summary>
        /// The resident and faculty eval ids differ only by the trailing F, so comparisons must be
        /// exact.
        /// </summary>
        public const string FacultyEvalmaster = "EvalmasterF";
        public const string StudyPlan = "StudyPlan";
        public const string StudyPlanCore = "StudyPlanCore";
        public const string Announcements = "Announcements";
        public const string DailyGoalsReport = "DailyGoalsReport";
        public const string ActivityByDateReport = "ActivityByDateReport";
        public const string ActivityByResidentReport = "ActivityByResidentReport";
        public const string IndividualReports = "IndividualReports";
        public const string Cases = "Cases";
        public const string Videos = "Videos";
        public const string MyCurriculumCases = "MyCurriculumCases";
        public const string MyCurriculumVideos = "MyCurriculumVideos";

        public static IEnumerable<string> GetAll()
        {
            return new[]
            {
                TodoList, Announcements, StudyPlanCore, ActiveTest, Testmaster, Skillmaster, ResidentEvalmaster, FacultyEvalmaster, StudyPlan, DailyGoalsReport, ActivityByDateReport, ActivityByResidentReport, IndividualReports,MyCurriculumCases,MyCurriculumVideos
            };
        }
    }
}
