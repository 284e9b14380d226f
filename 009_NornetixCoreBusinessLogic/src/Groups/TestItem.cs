/*
 * Describes one test in a CME program: its code, title, required flag, question count, optional
 * time limit in seconds, recommended date, minimum and actual scores, and progress flags.
 */
using System;

namespace Nornetix.Core.BusinessLogic.Groups
{
    public class TestItem
    {
        public string TestCode { get; set; }

        public string Title { get; set; }

        public bool Required { get; set; }

        public int QuestionsCount { get; set; }

        public int? TimeLimit { get; set; }

        public DateTime? RecommendedDate { get; set; }

        public int? MinScore { get; set; }

        public int? Score { get; set; }

        public bool Started { get; set; }

        public bool Completed { get; set; }

        public bool Succeed { get; set; }

        public string DeleteToken { get; set; }
    }
}
