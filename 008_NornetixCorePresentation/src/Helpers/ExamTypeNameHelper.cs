/*
 * Turns a TestExamType into the uppercased localized heading for that group of exams, looking each
 * value up under its own resource key.
 */
using System;
using System.Runtime.CompilerServices;
using Nornetix.Core.Data.QBank;
using Nornetix.Core.Infrastructure.Localization;

namespace Nornetix.Core.Presentation.Helpers
{
    public static class ExamTypeNameHelper
    {
        public static string GetLocalizedName(TestExamType examType)
        {
            switch (examType)
            {
                case TestExamType.Milestone:
                    return Localizer.Localize("Milestone_Exams").ToUpper();
                case TestExamType.Specialty:
                    return Localizer.Localize("Specialty_Exams").ToUpper();
                case TestExamType.ProgramExams:
                    return Localizer.Localize("Program_Exams").ToUpper();
                case TestExamType.CoreQuiz:
                    return Localizer.Localize("Weekly_Core_Quiz").ToUpper();
                case TestExamType.SAE:
                    return Localizer.Localize("SAE_Exams").ToUpper();
                case TestExamType.Benchmark:
                    return Localizer.Localize("Benchmark_Exams").ToUpper();
                case TestExamType.Default:
                    return Localizer.Localize("Default_Exams").ToUpper();
                // Any value not listed, including enum members added later, yields an empty string
                // instead of throwing, so callers get a blank heading.
                default:
                    return string.Empty;
            }
        }
    }
}
