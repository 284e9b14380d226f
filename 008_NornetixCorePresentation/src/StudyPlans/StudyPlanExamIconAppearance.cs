/*
 * Chooses text, stroke and fill colours for a study-plan exam icon from the exam type. Milestone
 * and core-quiz exams get white text on a solid fill of their type colour. Specialty exams derive
 * all three colours from the specialty's theme colour, and any other type gets one fixed set of
 * colours.
 */
using Nornetix.Core.Data.QBank;
using Nornetix.Core.Presentation.QBank;
using Nornetix.Core.Presentation.Common.UITheme;
using Nornetix.CrossCutting.Colors;

namespace Nornetix.Core.Presentation.StudyPlans
{
    public class StudyPlanExamIconAppearance
    {
        public string TextColor { get; set; }

        public string StrokeColor { get; set; }

        public string FillColor { get; set; }

        /// <summary>
        /// `specialtyId` is read only for `Specialty` exams; it is ignored for every other type.
        /// </summary>
        public static StudyPlanExamIconAppearance Resolve(TestExamType type, string specialtyId)
        {
            if (type == TestExamType.Milestone)
            {
                return new StudyPlanExamIconAppearance
                {
                    TextColor = "#ffffff",
                    FillColor = TestTypeColors.Milestone,
                    StrokeColor = TestTypeColors.Milestone,
                };
            }
                
            if (type == TestExamType.CoreQuiz)
            {
                return new StudyPlanExamIconAppearance
                {
                    TextColor = "#ffffff",
                    FillColor = TestTypeColors.CoreQuiz,
                    StrokeColor = TestTypeColors.CoreQuiz,
                };
            }
                
            // The fill is the specialty colour at 30% alpha, passed through `BlendAlpha` before
            // hex conversion. Text and stroke keep the full specialty colour.
            if (type == TestExamType.Specialty)
            {
                var specialtyColorCode = ColorSchema.Current.GetSpecialtyColor(specialtyId);
                var themeColor = Color.FromHexString(specialtyColorCode);
                var translucentColor = themeColor.WithAlpha(0.3f);
                var fillColor = translucentColor.BlendAlpha();

                return new StudyPlanExamIconAppearance
                {
                    TextColor = specialtyColorCode,
                    FillColor = fillColor.ToHexString(),
                    StrokeColor = specialtyColorCode,
                };
            }

            // Fallback for every exam type not matched above.
            return new StudyPlanExamIconAppearance
            {
                TextColor = "#48a4e3",
                FillColor = "#526a90",
                StrokeColor = "#526a90",
            };
        }
    }
}
