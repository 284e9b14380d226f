/*
 * Per-kind counts returned by GetSummary; every count is nullable, so a kind with no reported
 * value stays null rather than zero.
 */
namespace Nornetix.Core.BusinessLogic.Content
{
    public class Summary
    {
        public int? TopicsCount { get; set; }
        public int? QuestionsCount { get; set; }
        public int? ArticlesCount { get; set; }
        public int? CasesCount { get; set; }
        public int? VideosCount { get; set; }
        public int? TechniqueGuidesCount { get; set; }
        public int? SkillsCount { get; set; }
        public int? PodcastsCount { get; set; }
        public int? CardsCount { get; set; }
    }
}
