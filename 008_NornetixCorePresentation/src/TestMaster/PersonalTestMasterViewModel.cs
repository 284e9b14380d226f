/*
 * Backs the current user's personal test master screen. LoadInitialData fetches personal tests,
 * group tests and a question summary, and GetSections then builds three list sections from them.
 * These are personal tests, clinical group tests, and an untitled section for the other group
 * exams, grouped by exam type or listed newest first. The session's hide-completed setting is
 * applied anew each time sections are built. RunOrView resolves a test code and pushes the result
 * once the screen is active.
 */
using System;
using System.Collections.Generic;
using Nornetix.Core.BusinessLogic.TestMaster;
using Nornetix.Core.Data.QBank;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Infrastructure.Resources;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Reactive.Threading.Tasks;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.QBank;
using Nornetix.Core.Presentation.Helpers;
using Nornetix.Core.Presentation.Base;
using Nornetix.Core.BusinessLogic.QBank;
using static Nornetix.Core.BusinessLogic.App;

namespace Nornetix.Core.Presentation.TestMaster
{
    public class PersonalTestMasterViewModel : ViewModel, IScreen, ITrackable, ITitleProvider
    {
        private readonly IPersonalTestMasterService _personalTestMasterService;
        private readonly INavigationService _navigation;

        /// <summary>
        /// Null until LoadInitialData finishes; GetSections must not run before then, because the
        /// group filters read _groupTests.
        /// </summary>
        private List<Test> _personalTests;
        private List<Test> _groupTests;

        public bool HideCompletedTests
        {
	        get => Session.TestMasterHideCompletedTests;

	        set => Session.TestMasterHideCompletedTests = value;
        }

        public QuestionsSummary QuestionsSummary { get; private set; }

        public string Title { get; } = Localizer.Localize("Personal_TestMaster");

        public PersonalTestMasterViewModel(IPersonalTestMasterService personalTestMasterService, INavigationService navigation)
        {
            _personalTestMasterService = personalTestMasterService;
            _navigation = navigation;
        }

        /// <summary>
        /// The exam section has a null title, so its IsVisible is false. Each call builds new
        /// section and chapter objects.
        /// </summary>
        public List<TestMasterSection> GetSections(TestsGroupingType groupingType)
        {
            return new List<TestMasterSection>
            {
                new TestMasterSection(Localizer.Localize("Personal_Tests"), GetPersonalTests(HideCompletedTests)),
                new TestMasterSection(Localizer.Localize("Group_Tests"), GetGroupTests(HideCompletedTests)),
                new TestMasterSection(null, GetExams(groupingType, HideCompletedTests))
            };
        }

        public async Task LoadInitialData()
        {
            var userId = Session.GetCurrentUser(true).Id;

            // All three loads start before the first await, so they run concurrently; their
            // results are then awaited one by one.
            var loadPersonalTests = _personalTestMasterService.LoadPersonalTests(userId);
            var loadGroupTests = _personalTestMasterService.LoadGroupTests(userId);
            var loadQuestionsSummary = _personalTestMasterService.LoadQuestionsSummary(userId);

            var personal = await loadPersonalTests;
            _personalTests = personal.ToList();

            var group = await loadGroupTests;
            _groupTests = group.ToList();

            QuestionsSummary = await loadQuestionsSummary;
        }

        /// <summary>
        /// Same flow as in the group screen. The task ends when resolution ends, and the push or
        /// error handling waits for the screen to be active.
        /// </summary>
        public Task RunOrView(string testcode)
        {
            var tcs = new TaskCompletionSource<object>();

            TestRunOrView
                .Resolve(testcode)
                .ToObservable()
                .ObserveOn(Schedulers.UI)
                .Finally(() => tcs.SetResult(null))
                .Subscribe(
                    navItem =>
                    {
                        WhenBecomeActive(() =>
                        {
                            _navigation.Push(navItem);
                        }, runOnce: true);
                    },
                    error =>
                    {
                        WhenBecomeActive(() =>
                        {
                            ExceptionHandler.Handle(error);
                        }, runOnce: true);
                    });

            return tcs.Task;
        }

        /// <summary>
        /// Orders exam type groups: Chapter maps to 1 and every other type to twice its numeric
        /// value. A type with value 0 maps to 0 and sorts before Chapter, while a type with value 1
        /// maps to 2 and sorts after it. Chapter never ties with another type, because all the
        /// other keys are even.
        /// </summary>
        private class TestExamTypeComparer : IComparer<TestExamType>
        {
            public static TestExamTypeComparer Instance { get; } = new TestExamTypeComparer();

            public int Compare(TestExamType x, TestExamType y)
            {
                return ToInt(x) - ToInt(y);
            }

            private int ToInt(TestExamType type)
            {
                return type == TestExamType.Chapter ? 1 : (int) type * 2;
            }
        }

        private List<TestMasterChapter> GetPersonalTests(bool skipCompleted)
        {
            // All personal tests go into one untitled chapter, so no chapter header is shown.
            var chapters = new List<TestMasterChapter>(){new TestMasterChapter(null, null, _personalTests)};
            if (!skipCompleted)
                return chapters;

            return RemoveCompletedTests(chapters);
        }

        private List<TestMasterChapter> GetGroupTests(bool skipCompleted)
        {
            var chapters = new List<TestMasterChapter>
            {
                new TestMasterChapter(null, null, _groupTests.Where(t => t.ExamType == TestExamType.Clinical).ToList())
            };

            if (!skipCompleted)
                return chapters;

            return RemoveCompletedTests(chapters);
        }

        private List<TestMasterChapter> GetExams(TestsGroupingType groupingType, bool skipCompleted)
        {
            // Takes every group test that is not Clinical, including tests with no exam type.
            var exams = _groupTests.Where(t => t.ExamType != TestExamType.Clinical).ToList();
            List<TestMasterChapter> chapters;
            if (groupingType == TestsGroupingType.ByType)
            {
                // Tests without an exam type form their own group. GetValueOrDefault sorts that
                // group as if its value were 0, and its chapter gets a null name, so it has no
                // header.
                chapters = exams
                    .GroupBy(t => t.ExamType)
                    .OrderBy(g => g.Key.GetValueOrDefault(), TestExamTypeComparer.Instance)
                    .Select(group =>
                    {
                        var tests = group.ToList();
                        var examType = group.Key;

                        var name = examType.HasValue ? ExamTypeNameHelper.GetLocalizedName(examType.Value) : null;

                        return new TestMasterChapter(name, examType, tests);
                    })
                    .ToList();
            }
            else
            {
                // Newest first by CreatedOn.
                var orderedExams = exams.OrderByDescending(e => e.CreatedOn);
                chapters = new List<TestMasterChapter>
                {
                    new TestMasterChapter(null, null, orderedExams.ToList())
                };
            }

            if (!skipCompleted)
                return chapters;

            return RemoveCompletedTests(chapters);
        }

        /// <summary>
        /// Builds new chapters instead of changing the given ones. A chapter whose rows are all
        /// completed is kept with an empty row list.
        /// </summary>
        private List<TestMasterChapter> RemoveCompletedTests(IEnumerable<TestMasterChapter> chapters)
        {
            return chapters
                .Select(ch => new TestMasterChapter(ch.Title, ch.ExamType, ch.Rows.Where(t => !t.IsCompleted).ToList()))
                .ToList();
        }

        public Screen GetScreenInfo()
        {
            return new Nornetix.Core.Infrastructure.Analytics.Screen
            {
                Name = Nornetix.Core.Infrastructure.Resources.Analytics.QBankPersonalTestMasterScreen
            };
        }
    }
}
