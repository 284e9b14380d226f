/*
 * Enumerates content categories, with All as 0. Where a category's display text differs from its
 * member name, a Description attribute holds that text.
 */
using System.ComponentModel;

namespace Nornetix.Core.BusinessLogic.Common
{
    public enum CategoryType
    {
        /// <summary>
        /// As 0, this is the default value of any CategoryType, and it carries no Description.
        /// </summary>
        All = 0,

        [Description("Treatment Consult")]
        TreatmentConsult = 1,

        [Description("Surgical Techniques")]
        SurgicalTechniques = 2,

        [Description("Surgical Approaches")]
        SurgicalApproaches = 3,

        [Description("Surgical Complications")]
        SurgicalComplications = 4,

        [Description("Physical Exam")]
        PhysicalExam = 5,

        [Description("Educational Presentation")]
        EducationalPresentation = 6,

        [Description("Board Review")]
        BoardReview = 7,

        /// <summary>
        /// Has no Description attribute, so code reading DescriptionAttribute finds none for this
        /// member.
        /// </summary>
        Humanitarian = 8,

        [Description("Journal Club")]
        JournalClub = 9,

        [Description("Ethical & Legal")]
        EthicalLegal = 10,

        [Description("Practice Mangement")]
        PracticeMangement = 11,

        [Description("Events & Meetings")]
        EventsMeetings = 12,

        [Description("Professional Networks")]
        ProfessionalNetworks = 13,

        [Description("Jobs & Positions")]
        JobsPositions = 14,

        [Description("Radiology Rounds")]
        RadiologyRounds = 15,

        [Description("Pathology Rounds")]
        PathologyRounds = 16,

        /// <summary>
        /// The display text does not contain the member name iConnect, so the name cannot stand in
        /// for the label here.
        /// </summary>
        [Description("Interactive Learning Center(ILC)")]
        iConnect = 17,

        /// <summary>
        /// The Description holds a trademark sign, which the member name cannot carry.
        /// </summary>
        [Description("PASS™")]
        PASS = 18,

        [Description("Exam Review")]
        ExamReview = 19,

        [Description("CME SAE")]
        CmeSae = 20,

        [Description("Study Plan")]
        StudyPlan = 21,

        [Description("CME Point of Care Learning")]
        CmePointOfCareLearning = 22
    }
}
