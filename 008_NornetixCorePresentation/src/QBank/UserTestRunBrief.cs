/*
 * Wraps a test's info and its latest run for display, deriving title, description, score
 * percentage and offered action. Setting TestRun also raises change notifications for Score and
 * Action, since both are computed from it. TestInfo must be set before Title, Description or
 * Action are read.
 */
using System;
using Nornetix.Core.Data.QBank;
using Nornetix.Core.Infrastructure.Helpers;

namespace Nornetix.Core.Presentation.QBank
{
    public class UserTestRunBrief : ObservableObject
    {
        private TestRunInfo _testRun;

        public TestInfo TestInfo { get; set; }

        public TestRunInfo TestRun
        {
            get => _testRun;
            set 
            { 
                if (SetAndRaiseIfChanged(ref _testRun, value))
                {
                    OnPropertyChanged(nameof(Score));
                    OnPropertyChanged(nameof(Action));
                }
            }
        }

        public string Title => !string.IsNullOrEmpty(TestInfo.TestName) ? TestInfo.TestName : TestInfo.TestCode;

        public string Description
        {
            get
            {
                // TimeAllowed is in seconds, so 3600 becomes a one-hour span appended after the
                // question count; null leaves just "N Questions".
                var time = TestInfo.TimeAllowed.HasValue ? (TimeSpan?)TimeSpan.FromSeconds(TestInfo.TimeAllowed.Value) : null;
                var description = $"{TestInfo.QuestionsCount} Questions";
                if (time.HasValue)
                {
                    description += " " + time.Value.ToLongTimeLeftFormat();
                }
                return description;
            }
        }

        public string Score
        {
            get
            {
                var summary = TestRun?.Summary;
                if (summary == null) return null;
                // A zero total returns null rather than dividing by zero.
                if (summary.Total == 0) return null;
                
                // Float math avoids integer division: 7 correct of 9 gives 77.77…, shown as "78%".
                var score = 100.0f * summary.Correct / summary.Total;
                return $"{score:0}%";
            }
        }

        public TestAction Action
        {
            get
            {
                var kind = TestInfo.Kind;
                // Needs TestRun and its StateSnapshot to be set. Like Score, returns the default
                // when either is missing.
                if (TestRun?.StateSnapshot == null) return default(TestAction);
                var state = TestRun.StateSnapshot.State;
                return TestActionResolver.GetExamAction(kind, state);
            }
        }
    }
}
