/*
 * Holds the settings of a personal test (name, length, seconds per question, mode) in value
 * containers seeded from Session.TestCreationConfig. Changed handlers copy every edit back to that
 * config. Initialize receives the question filter and matching total from the previous screen.
 * CreateTest turns the string settings into numbers and either fetches practice questions directly
 * or builds a PersonalTestDefinition for the other modes. StopListening detaches the write-back
 * handlers when the view model is no longer in use.
 */
using Nornetix.Core.BusinessLogic.QBank;
using Nornetix.Core.BusinessLogic.QBank.Lookup;
using Nornetix.Core.BusinessLogic.QBank.TestConstruction;
using Nornetix.Core.BusinessLogic.QBank.Obsolete;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Infrastructure.Resources;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Nornetix.Core.Data.QBank;
using Nornetix.CrossCutting;
using GalaSoft.MvvmLight.Command;
using ITestConstructionService = Nornetix.Core.BusinessLogic.QBank.ITestConstructionService;
using static Nornetix.Core.BusinessLogic.App;

namespace Nornetix.Core.Presentation.QBank.TestConstruction
{
    public class CreatePersonalTestViewModel : ViewModel, IScreen, ITrackable, IHasInitializer<CreatePersonalTestViewModel.Params>
    {
        private readonly ITestConstructionService _construction;

        public class Params
        {
            public QuestionsFilter QuestionsFilter { get; set; }
            public int Total { get; set; }
        }

        /// <summary>
        /// Pairs each TestMode with a display name and short name; AvailableModes exposes this same
        /// array.
        /// </summary>
        private readonly TestModeItem[] _modes =
        [
            new TestModeItem { Id = TestMode.PracticeMode, Name = "VEQTR Practice Mode", ShortName = "Practice" },
            new TestModeItem { Id = TestMode.LearningMode, Name = "VEQTR Learning Mode", ShortName = "Learning" },
            new TestModeItem { Id = TestMode.TestingMode, Name = "Testing Mode", ShortName = "Testing" },
            new TestModeItem { Id = TestMode.SaeTestingMode, Name = "SAE Testing Mode", ShortName = "SAE Testing" }
        ];

        public IEnumerable<TestModeItem> AvailableModes => _modes;

        public IValueContainer<string> TestName { get; }

        public IValueContainer<string> TestLength { get; }
        public string[] TestLengthOptions { get; }
        /// <summary>
        /// Maps the picker position to the length string. The getter returns -1 when the stored
        /// length is not a multiple of 5 between 5 and 250, for example 7. The setter ignores
        /// out-of-range positions.
        /// </summary>
        public int TestLengthIndex
        {
            get => Array.IndexOf(TestLengthOptions, TestLength.Value);
            set
            {
                if (value >= 0 && value < TestLengthOptions.Length)
                {
                    TestLength.Value = TestLengthOptions[value];
                }
            }
        }
        public string TestLengthFormatted => TestLength.Value + " questions";

        public IValueContainer<string> TimePerQuestion { get; }

        public string[] TimePerQuestionOptions { get; }
        public int TimePerQuestionIndex
        {
            get
            {
                // Any value not in the list, including a null "no limit" value, is shown as
                // position 0.
                var index = Array.IndexOf(TimePerQuestionOptions, TimePerQuestion.Value);
                return index == -1 ? 0 : index;
            }
            set
            {
                // Position 0 is the localized no-limit entry, so it stores null, which
                // GetTimePerQuestion later turns into a null limit rather than zero.
                if (value == 0)
                {
                    TimePerQuestion.Value = null;
                }
                else if (value >= 0 && value < TimePerQuestionOptions.Length)
                {
                    TimePerQuestion.Value = TimePerQuestionOptions[value];
                }
            }
        }
        /// <summary>
        /// Shows the localized no-limit label at position 0, otherwise, for example, "30 seconds".
        /// </summary>
        public string TimePerQuestionFormatted => TimePerQuestionIndex == 0
            ? TimePerQuestionOptions[0]
            : TimePerQuestion.Value + " seconds";

        public IValueContainer<TestMode> Mode { get; }



        public QuestionsFilter QuestionsFilter { get; private set; }

        public int Total { get; private set; }

        public CreatePersonalTestViewModel(ITestConstructionService construction)
        {
            _construction = construction;
            var config = Session.TestCreationConfig;
            // Config numbers are kept as strings so they match the picker option strings compared
            // in the index properties.
            TestLength = new SimpleValueContainer<string>(config.TestLength.ToString());
            TimePerQuestion = new SimpleValueContainer<string>(config.TimePerQuestion.ToString());
            Mode = new SimpleValueContainer<TestMode>(config.Mode);
            TestName = new SimpleValueContainer<string>(config.TestName);

            // Lengths 5, 10, … 250, that is 50 entries in steps of 5.
            TestLengthOptions = Enumerable.Range(1, 50).Select(a => (a * 5).ToString()).ToArray();
            // Fifty-one entries, 0 to 500 seconds in steps of 10, where slot 0 is then replaced by
            // the no-limit label.
            TimePerQuestionOptions = Enumerable.Range(0, 51).Select(a => (a * 10).ToString()).ToArray();
            TimePerQuestionOptions[0] = Localizer.Localize("No_limit");

            // Clears the saved session settings and navigates back; the containers on this view
            // model keep their current values.
            Reset = new RelayCommand(() =>
            {
                Session.TestCreationConfig.Reset();
                ObjectFactory.Instance.Get<INavigationService>().Back();
            });
            // Subscribed only after seeding, so the initial values are not written back to the
            // config.
            StartListening();
        }

        public void Initialize(object parameters)
        {
            // A non-Params argument throws on the cast.
            Initialize((Params)parameters);
        }

        public void Initialize(Params parameters)
        {
            QuestionsFilter = parameters.QuestionsFilter;
            Total = parameters.Total;
        }

        public async Task<TestModel> CreateTest()
        {
            // Unparseable text becomes 0 for length. For time, null or empty becomes a null limit,
            // but non-empty unparseable text becomes 0.
            var testLength = GetTestLength(TestLength.Value);
            var timePerQuestion = GetTimePerQuestion(TimePerQuestion.Value);
            // Practice mode skips the definition path and builds the test from fetched questions.
            if (Mode.Value == TestMode.PracticeMode)
            {
                var questions = await _construction.GetQuestionsForPersonalPractice(QuestionsFilter, testLength);
                return await TestModel.Practice(TestName.Value, timePerQuestion, questions);
            }

            var definition = new PersonalTestDefinition
            {
                NumberOfQuestions = testLength,
                QuestionsFilter = QuestionsFilter,
                TimePerQuestion = timePerQuestion,
                TestName = TestName.Value,
                ExecutionMode = GetExecutionMode(Mode.Value)
            };

            // The service creates the test from the definition before TestModel.Testing wraps the
            // result.
            return await TestModel.Testing(await _construction.CreatePersonalTest(definition));
        }

        /// <summary>
        /// PracticeMode and TestingMode both fall to Testing here; practice never reaches this
        /// because CreateTest returns earlier.
        /// </summary>
        private static TestExecutionMode GetExecutionMode(TestMode mode)
        {
            switch (mode)
            {
                case TestMode.LearningMode:
                    return TestExecutionMode.Learning;
                case TestMode.SaeTestingMode:
                    return TestExecutionMode.SaeTestingMode;
                default:
                    return TestExecutionMode.Testing;
            }
        }

        /// <summary>
        /// Reverses StartListening; until called, the containers keep writing edits to the session
        /// config.
        /// </summary>
        public void StopListening()
        {
            TestLength.Changed -= SaveTestLength;
            TimePerQuestion.Changed -= SaveTimePerQuestion;
            Mode.Changed -= SaveTestMode;
            TestName.Changed -= SaveTestName;
        }

        private void StartListening()
        {
            TestLength.Changed += SaveTestLength;
            TimePerQuestion.Changed += SaveTimePerQuestion;
            Mode.Changed += SaveTestMode;
            TestName.Changed += SaveTestName;
        }

        private void SaveTestLength(object sender, string value)
        {
            Session.TestCreationConfig.TestLength = GetTestLength(value);
        }

        private void SaveTimePerQuestion(object sender, string value)
        {
            Session.TestCreationConfig.TimePerQuestion = GetTimePerQuestion(value);
        }

        private void SaveTestMode(object sender, TestMode value)
        {
            Session.TestCreationConfig.Mode = value;
        }

        private void SaveTestName(object sender, string value)
        {
            Session.TestCreationConfig.TestName = value;
        }

        private int GetTestLength(string testLength)
        {
            var intValue = 0;
            int.TryParse(testLength, out intValue);
            return intValue;
        }

        private int? GetTimePerQuestion(string timePerQuestion)
        {
            int? intValue = null;
            if (!string.IsNullOrEmpty(timePerQuestion))
            {
                int temp;
                // A failed parse leaves temp at 0, so "abc" yields 0 rather than null.
                int.TryParse(timePerQuestion, out temp);
                intValue = temp;
            }
            return intValue;
        }

        /// <summary>
        /// Reports the same analytics screen name as QuestionFilterViewModel.
        /// </summary>
        public Screen GetScreenInfo()
        {
            return new Screen { Name = Nornetix.Core.Infrastructure.Resources.Analytics.QBankCreateTestScreen };
        }

        public static Params Parameters(QuestionsFilter filter, int count)
        {
            return new Params { QuestionsFilter = filter, Total = count };
        }


        public ICommand Reset { get; }
    }

    public class TestModeItem
    {
        public TestMode Id { get; set; }
        public string Name { get; set; }
        public string ShortName { get; set; }
    }
}
