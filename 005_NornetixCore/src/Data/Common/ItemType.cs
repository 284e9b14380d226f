namespace Nornetix.Core.Data.Common
{
    /// <summary>
    /// Values are explicit and sparse, not in numeric order; a new member needs an unused number,
    /// not the next one.
    /// </summary>
    public enum ItemType
    {
        NotSet = 0,
        Topic = 1,
        Question = 2,
        Post = 3,
        Group = 4,
        Case = 5,
        Video = 6,
        User = 7,
        Comment = 8,
        Skill = 9,
        Test = 10,

        /// <summary>
        /// Numbers 11 to 14 are unused here.
        /// </summary>
        Evidence = 15,
        EFootPrint = 21,
        TaskList = 22,
        SelfMastery = 23,
        Faculty = 24,
        SkillStep = 25,
        TechniqueGuide = 31,
        JobListing = 40,
        Event = 50,
        EventsConnection = 60,
        // Keyword search's event filter counts 50 and 60 as one and sends both back under these names.
        Webinar = EventsConnection,
        /// <summary>
        /// 51 sits after 60 in the listing; order here does not follow value.
        /// </summary>
        CptCaseLog = 51,
        Podcast = 52,
        Image = 61,
        Poll = 65,
        /// <summary>
        /// 57 lies between existing values; check for collisions before adding.
        /// </summary>
        FlashCard = 57,

        // Content kinds the business logic's progress and content-id rules name; the numbers are
        // ones the list above leaves unused.
        Article = 11,
        Card = 12,
        Flashcards = 13,
        Outline = 14,
        Lecture = 16,
        DependentProcedureSkill = 17,
        ImobileCurriculum = 18,
        QuizArticle = 19,
        ClinicalQuestion = 20,
        PeerReview = 26,
        InterestingArticle = 27,
        ClinicalPearl = 28,
        ForumTopic = 29,
        Sheet = 30,
        PracticeVideo = 32,
        Technique = 33,

        // PASS peak tiles the presentation names; no server number is known, so these stand past
        // the used range.
        Assessment = 70,
        SkillsLog = 71,
        RedFlag = 72
    }
}
