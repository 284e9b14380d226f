/*
 * Holds a test's data as read from JSON and derives its status and timing from those values. Most
 * properties are get-only, so every value comes in through the constructor. Computed properties
 * report whether the test was started or completed, pick a display name, and turn the allowed
 * seconds into a total limit and a per-question share.
 */
using System;
using System.Collections.Generic;
using Nornetix.Core.Data.QBank;
using Newtonsoft.Json;

namespace Nornetix.Core.BusinessLogic.QBank
{
    public class Test
    {
        [JsonProperty(PropertyName = "code")]
        public string TestCode { get; }

        [JsonProperty(PropertyName = "name")]
        public string TestName { get; }

        [JsonProperty(PropertyName = "allowedTime")]
        public int? TimeAllowed { get; set; }

        [JsonProperty(PropertyName = "questionsCount")]
        public int? QuestionsCount { get; }

        [JsonProperty(PropertyName = "createdDate")]
        public DateTime? CreatedOn { get; }

        [JsonProperty(PropertyName = "startedAt")]
        public DateTime? StartedOn { get; }

        [JsonProperty(PropertyName = "completedAt")]
        public DateTime? CompletedOn { get; }

        [JsonProperty(PropertyName = "summary")]
        public TestSummary Summary { get; }

        [JsonProperty(PropertyName = "examType")]
        public TestExamType? ExamType { get; }

        [JsonProperty(PropertyName = "kind")]
        public TestKind? Kind { get; }

        [JsonProperty(PropertyName = "executionMode")]
        public TestExecutionMode ExecutionMode { get; }
   
        [JsonProperty(PropertyName = "state")]
        public UserTestStateSnapshot StateSnapshot { get; }

        public bool IsCompleted => CompletedOn != null;

        public bool IsStarted => StartedOn != null;

        /// <summary>
        /// An empty name falls back to the code, and the result is null when both are null or
        /// empty. For example, name "" with code "T1" gives "T1".
        /// </summary>
        public string DisplayName
        {
            get => (!string.IsNullOrEmpty(TestName) ? TestName : null)
               ?? (!string.IsNullOrEmpty(TestCode) ? TestCode : null);
        }

        /// <summary>
        /// Several parameters carry JsonProperty with the JSON key they bind to, such as "code" and
        /// "startedAt", because their names differ from those keys. TimeAllowed is the only
        /// property with a setter; all the others are set only here.
        /// </summary>
        public Test(
            [JsonProperty(PropertyName = "code")] string testCode,
            [JsonProperty(PropertyName = "name")] string testName,
            int? timeAllowed,
            int? questionsCount,
            [JsonProperty(PropertyName = "createdDate")] DateTime? createdOn,
            [JsonProperty(PropertyName = "startedAt")] DateTime? startedOn,
            [JsonProperty(PropertyName = "completedAt")] DateTime? completedOn,
            TestSummary summary,
            TestExamType? examType,
            TestKind? kind,
            TestExecutionMode executionMode,
            [JsonProperty(PropertyName = "state")] UserTestStateSnapshot stateSnapshot)
        {
            TestCode = testCode;
            TestName = testName;
            TimeAllowed = timeAllowed;
            QuestionsCount = questionsCount;
            CreatedOn = createdOn;
            StartedOn = startedOn;
            CompletedOn = completedOn;
            Summary = summary;
            ExamType = examType;
            Kind = kind;
            ExecutionMode = executionMode;
            StateSnapshot = stateSnapshot;
        }

        /// <summary>
        /// This is a lifted comparison, and a null TimeAllowed compares false. So null, zero and
        /// negative values all mean there is no limit.
        /// </summary>
        public bool HasTimeLimit => TimeAllowed > 0;

        /// <summary>
        /// TimeAllowed is read as seconds, so 3600 gives a one-hour span. Without a limit the
        /// result is null.
        /// </summary>
        public TimeSpan? TimeLimit => HasTimeLimit
                                    ? TimeSpan.FromSeconds(TimeAllowed.GetValueOrDefault())
                                    : (TimeSpan?)null;

        public TimeSpan? TimePerQuestion
        {
            get
            {
                if (!HasTimeLimit)
                    return null;

                // A null or zero question count returns null, which avoids dividing by zero.
                var questions = QuestionsCount.GetValueOrDefault(0);
                if (questions == 0)
                    return null;

                // Integer division truncates before the span is built. For example, 100 seconds
                // over 3 questions gives 33 seconds per question.
                return TimeSpan.FromSeconds(TimeAllowed.GetValueOrDefault() / questions);
            }
        }
    }

    public static class TestExtensions
    {
        /// <summary>
        /// A test counts as a pass when its code starts with "P-". A null TestCode throws here.
        /// </summary>
        public static bool IsPass(this Test test)
            => test.TestCode.StartsWith("P-");
    }
}
