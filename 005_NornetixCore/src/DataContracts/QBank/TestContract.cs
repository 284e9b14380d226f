/*
 * Describes a test: its code, nullable exam type and kind, execution mode, name, nullable time
 * allowed and question count, and creation, start and completion times. It also holds a
 * client-server time difference, its questions and answers, a summary and a state snapshot.
 */
using System;
using System.Collections.Generic;
using Nornetix.Core.Data.Qbank;
using Nornetix.Core.Data.QBank;
// ReSharper disable CheckNamespace

namespace Nornetix.Core.DataContracts.QBank
{
    public class TestContract
    {
        public string TestCode { get; set; }

        public TestExamType? ExamType { get; set; }

        public TestKind? Kind { get; set; }

        public TestExecutionMode ExecutionMode { get; set; }

        public string TestName { get; set; }

        public int? TimeAllowed { get; set; }

        public int? QuestionsCount { get; set; }

        public DateTime? CreatedOn { get; set; }

        public DateTime? StartedOn { get; set; }

        public DateTime? CompletedOn { get; set; }

        /// <summary>
        /// This is a non-nullable TimeSpan, so an unset value reads as zero.
        /// </summary>
        public TimeSpan ClientServerTimeDifference { get; set; }

        public IEnumerable<QuestionContract> Questions { get; set; }

        public IEnumerable<QuestionAnswerContract> Answers { get; set; }

        public TestSummaryContract Summary { get; set; }

        public UserTestStateSnapshotContract StateSnapshot { get; set; }
    }
}
