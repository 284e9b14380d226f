/*
 * Named shortcuts on IViewModelFactory that create a specific view model and initialize it from
 * the arguments, so navigation code does not repeat the create-then-initialize steps. Most create
 * an instance and then call its own Initialize, SetOptions or Use method. Some pass a parameters
 * object or an init delegate to Create instead, and a few read app-wide settings from App. The
 * technique-guide helpers compute section and skill positions that wrap around the guide for next
 * and previous navigation.
 */
using System;
using System.Linq;

using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.QBank;
using Nornetix.Core.BusinessLogic.QBank.Obsolete;
using Nornetix.Core.BusinessLogic.SkillMaster;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Qbank.Construction;
using Nornetix.Core.BusinessLogic.Evidence;
using Nornetix.Core.Presentation.CaseLogs;
using Nornetix.Core.Presentation.CaseLogs.FacultyMembers;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Comments;
using Nornetix.Core.Presentation.Evidence;
using Nornetix.Core.Presentation.Groups;
using Nornetix.Core.Presentation.Notifications.NotificationsSettings;
using Nornetix.Core.Presentation.Pubmed;
using Nornetix.Core.Presentation.QBank.TestConstruction;
using Nornetix.Core.Presentation.QBank.TestExecution;
using Nornetix.Core.Presentation.Skills.Evaluation;
using Nornetix.Core.Presentation.TechniqueGuide;
using Nornetix.Core.Presentation.Topics;
using Nornetix.Core.Presentation.Settings;
using Nornetix.Core.Presentation.Videos;

namespace Nornetix.Core.Presentation
{
    public static class ViewModelFactoryExtensions
    {
        /// <summary>
        /// Startup options come from App, not from the caller.
        /// </summary>
        public static LaunchViewModel Launch(this IViewModelFactory factory) {
            var result = factory.Create<LaunchViewModel>();
            result.SetOptions(App.StartupOptions);
            return result;
        }

        public static Search.SearchViewModel Search(this IViewModelFactory factory) {
            var result = factory.Create<Search.SearchViewModel>();
            // A null SupportedMainSearchTypes passes null, not an empty array, to Initialize.
            result.Initialize(App.Configuration.SupportedMainSearchTypes?.ToArray());
            return result;
        }

        /// <summary>
        /// The parameter object goes through Create, which hands it to the view model's Initialize.
        /// </summary>
        public static TopicViewModel Topic(this IViewModelFactory factory, ObjectLink topic, int? targetQuestion = null, int noteId = -1) {
            var parameters = TopicViewModel.GetParameters(topic, targetQuestion, noteId);
            parameters.NoteId = noteId;
            return factory.Create<TopicViewModel>(parameters);
        }

        public static TopicsBundleViewModel TopicsBundle(this IViewModelFactory factory, ObjectLink topic, int? targetQuestion = null) {
            var parameters = TopicsBundleViewModel.GetParameters(topic, targetQuestion);
            return factory.Create<TopicsBundleViewModel>(parameters);
        }

        /// <summary>
        /// Link and optional group are packed into Params, which Create passes to Initialize.
        /// </summary>
        public static TechniqueGuideViewModel TechniqueGuide(this IViewModelFactory factory, ObjectLink link, int? groupId = null) {
            return factory.Create<TechniqueGuideViewModel>(new TechniqueGuideViewModel.Params{
                Link = link,
                GroupId = groupId
            });
        }

        /// <summary>
        /// With the defaults, positions start at the first skill of the first section.
        /// </summary>
        public static SkillViewModel TechniqueGuideSkill(this IViewModelFactory factory, TechniqueGuideViewModel techniqueGuide, int section = 0, int skill = 0) {
            var result = factory.Create<SkillViewModel>();
            result.Initialize(techniqueGuide, section, skill);
            return result;
        }

        public static SkillViewModel TechniqueGuideSkillNext(this IViewModelFactory factory, SkillViewModel skillModel) {
            var result = factory.Create<SkillViewModel>();
            // Wraps forward. The skill index advances modulo the current section's skill count,
            // and the section advances, modulo the section count, only when the skill wraps to 0.
            // Example: with 3 skills in section 1 of 2, SkillIndex 2 gives skill (2+1)%3 = 0 and
            // section (1+1)%2 = 0, the guide's first skill. A section with no skills makes % throw
            // DivideByZeroException.
            var skill = (skillModel.SkillIndex + 1)%(skillModel.TechniqueGuide.GetSkillsCount(skillModel.SectionIndex));
            var section = (skill == 0) ?
                (skillModel.SectionIndex + 1)%skillModel.TechniqueGuide.SectionsCount :
                skillModel.SectionIndex;
            result.Initialize(skillModel.TechniqueGuide, section, skill);
            return result;
        }

        public static SkillViewModel TechniqueGuideSkillPrev(this IViewModelFactory factory, SkillViewModel skillModel) {
            var result = factory.Create<SkillViewModel>();
            // Wraps backward. The section moves back only from skill 0, and the count is added
            // before subtracting 1 because C# % keeps the dividend's sign, which keeps -1 out.
            // Example: skill 0 in section 0 of 3 gives section (0+3-1)%3 = 2; with 4 skills there,
            // skill (0+4-1)%4 = 3, its last.
            var section = (skillModel.SkillIndex == 0) ?
                (skillModel.SectionIndex + skillModel.TechniqueGuide.SectionsCount - 1)%skillModel.TechniqueGuide.SectionsCount :
                skillModel.SectionIndex;
            var skill = (skillModel.SkillIndex + skillModel.TechniqueGuide.GetSkillsCount(section) - 1) % skillModel.TechniqueGuide.GetSkillsCount(section);
            result.Initialize(skillModel.TechniqueGuide, section, skill);
            return result;
        }

        public static SkillViewModel TechniqueGuideSkill(this IViewModelFactory factory,
            SkillViewModel skillModel, int globalIndex) {
            var result = factory.Create<SkillViewModel>();
            // The global index is resolved to a skill, then to its positions. An index with no
            // skill throws ArgumentOutOfRangeException, and a skill that Find cannot locate throws
            // ArgumentException.
            var skill = skillModel.TechniqueGuide.GetByGlobalIndex(globalIndex);
            if (skill == null)
            {
                throw new ArgumentOutOfRangeException();
            }

            int sectionIndex, skillIndex;
            if (!skillModel.TechniqueGuide.Find(skill, out skillIndex, out sectionIndex)) 
            {
                throw new ArgumentException();
            }
            result.Initialize(skillModel.TechniqueGuide, skillIndex, sectionIndex);
            return result;
        }

        /// <summary>
        /// One overload reuses an existing TestModel; the next builds a run key from a test code.
        /// </summary>
        public static TestRunViewModel Test(this IViewModelFactory factory, TestModel test) {
            var result = factory.Create<TestRunViewModel>();
            result.UseTestModel(test);
            return result;
        }

        public static TestRunViewModel Test(this IViewModelFactory factory, string testcode) {
            var result = factory.Create<TestRunViewModel>();
            result.UseTestKey(TestKey.ForTestRun(testcode));
            return result;
        }

        public static TestQuestionViewModel TestQuestion(this IViewModelFactory factory, TestModel test, int index) {
            var result = factory.Create<TestQuestionViewModel>();
            // index must address an entry of test.Questions; the third Initialize argument is
            // passed as null.
            result.Initialize(test, test.Questions[index], null);
            return result;
        }

        public static UserPublicCommentsViewModel UserPublicComments(this IViewModelFactory factory, ObjectLink link) {
            var result = factory.Create<UserPublicCommentsViewModel>();
            // UserPublicComments and CaseLogs both pass the link straight to Initialize.
            result.Initialize(link);
            return result;
        }

        public static CaseLogsViewModel CaseLogs(this IViewModelFactory factory, ObjectLink link) {
            var result = factory.Create<CaseLogsViewModel>();
            result.Initialize(link);
            return result;
        }

        public static NotificationsSettingsViewModel NotificationsSettings(this IViewModelFactory factory) {
            // Needs nothing beyond creation.
            return factory.Create<NotificationsSettingsViewModel>();
        }

        public static FacultyListViewModel Faculty(this IViewModelFactory factory) {
            var result = factory.Create<FacultyListViewModel>();
            // The faculty list is initialized with a null argument.
            result.Initialize(null);
            return result;
        }

        public static Pubmed.SearchViewModel PubmedSearchViewModel(this IViewModelFactory factory, int chunkSize) {
            var result = factory.Create<Pubmed.SearchViewModel>();
            result.Initialize(chunkSize, 800);
            return result;
        }

        public static ClipboardViewModel ClipboardViewModel(this IViewModelFactory factory) {
            return factory.Create<ClipboardViewModel>();
        }

        public static ArticleViewModel ArticleViewModel(this IViewModelFactory factory) {
            return factory.Create<ArticleViewModel>();
        }

        public static RelatedEvidenceViewModel RelatedEvidenceViewModel(this IViewModelFactory factory, EvidenceTarget target, int chunkSize, bool loadChart = true) {
            var viewModel = factory.Create<RelatedEvidenceViewModel>();
            viewModel.Initialize(target, chunkSize, 100, loadChart);
            return viewModel;
        }

        public static QuestionFilterViewModel PersonalTestQuestionFilterViewModel(this IViewModelFactory factory)
        {
            var filter = factory.Create<QuestionFilterViewModel>();
            // Fixes the filter's purpose to personal tests.
            filter.Initialize(new QuestionFilterViewModel.Params {Purpose = TestPurpose.Personal});
            return filter;
        }

        public static CmeSurveyViewModel CmeSurvey(this IViewModelFactory factory, int cmeId)
        {
            // Uses the init-delegate overload, so Initialize runs inside Create before the
            // instance is returned.
            return factory.Create<CmeSurveyViewModel>(v => v.Initialize(cmeId));
        }

        public static Nornetix.Core.Presentation.Videos.TgSkillVideoViewModel TgSkillVideos(this IViewModelFactory factory, string skillId)
        {
            var result = factory.Create<Nornetix.Core.Presentation.Videos.TgSkillVideoViewModel>();
            // SkillId must be set before the video list requests pages, because its loader reads
            // SkillId.
            result.Initialize(skillId);
            return result;
        }

        public static RequestSkillEvaluationViewModel RequestSkillEvaluation(this IViewModelFactory factory, ObjectLink skillLink, string groupId) 
        {
            // Argument order here is groupId first, then the skill link.
            return factory.Create<RequestSkillEvaluationViewModel>(x => x.Initialize(groupId, skillLink));
        }

        public static SpecialitySettingsViewModel SpecialitySettings(this IViewModelFactory factory)
        {
            return factory.Create<SpecialitySettingsViewModel>();
        }

        /// <summary>
        /// The user's completed SAE exams, as ShowCompletedSae opens them.
        /// </summary>
        public static CmeMyExamsViewModel CompletedSaeExams(this IViewModelFactory factory)
        {
            // Title is localized when the view model is created, and Active is set to false.
            return factory.Create<CmeMyExamsViewModel>(new CmeMyExamsViewModel.Params
            {
                Title = Nornetix.Core.Infrastructure.Localization.Localizer.Localize("MenuCompletedSae"),
                Active = false
            });
        }

        public static Nornetix.Core.Presentation.Polls.PollViewModel Poll(this IViewModelFactory factory, string id)
        {
            var result = factory.Create<Nornetix.Core.Presentation.Polls.PollViewModel>();
            // The poll id reaches the view model through its own Initialize after creation.
            result.Initialize(id);
            return result;
        }
    }
}
