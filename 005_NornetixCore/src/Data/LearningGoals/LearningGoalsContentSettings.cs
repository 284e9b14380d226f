/*
 * Data shapes for learning-goals content settings. LearningGoalsContentSettings ties together the
 * steps, current focus, study plans, learning scope, customization and reinforcement settings, and
 * the remaining classes model each of those parts. No property in these classes has an
 * initializer, so every reference, list and dictionary is null until it is assigned. Dates are
 * DateTime in CurrentFocusInfo and ReinforcementInfo but strings in StudyPlanCustomization, so
 * those strings have to be parsed by whoever reads them.
 */
using System;
using System.Collections.Generic;

namespace Nornetix.Core.Data.LearningGoals;



public class CurrentFocusInfo
{
    public int Type { get; set; }

    public int Id { get; set; }

    public string Title { get; set; }

    public string Logo { get; set; }

    public DateTime StartDate { get; set; }

    /// <summary>
    /// Nullable: a null EndDate leaves the focus without an end, while StartDate is always a value.
    /// </summary>
    public DateTime? EndDate { get; set; }

    public int CurrentDay { get; set; }
}

public class CustomizationInfo
{
    public int CustomizationType { get; set; }

    public int CustomizationCategory { get; set; }

    /// <summary>
    /// A three-level nesting of lists; a reader must check each level for null, since none of them
    /// is created here.
    /// </summary>
    public List<List<List<StudyPlanCustomization>>> SortingList { get; set; }
}

public class LearningGoalsContentSettings
{
    public List<short> Steps { get; set; }

    public CurrentFocusInfo CurrentFocus { get; set; }

    /// <summary>
    /// Maps an int key to the brief study-plan entries stored under it.
    /// </summary>
    public Dictionary<int, List<StudyPlanGroupBrief>> StudyPlans { get; set; }

    public LearningScopeInfo LearningScope { get; set; }

    public CustomizationInfo Customization { get; set; }

    public ReinforcementInfo Reinforcement { get; set; }

}

public class LearningScopeInfo
{
    /// <summary>
    /// These dictionaries are keyed by string; none of them is created by this class.
    /// </summary>
    public Dictionary<string, List<int>> ComplexitySettings { get; set; }

    public Dictionary<string, List<int>> ImportanceSettings { get; set; }

    public Dictionary<string, bool> IncludeProgressSettings { get; set; }

    public Dictionary<string, CountAndHoursItem> DataItems { get; set; }

    public CountAndHoursItem Total { get; set; }

    public int TotalDays { get; set; }

    public int HoursPerDay { get; set; }

}

/// <summary>
/// Time, TimeInSeconds and TimeInHours are independent ints, and nothing here derives one from
/// another, so whoever fills them must keep them consistent.
/// </summary>
public class CountAndHoursItem
{
    public int Count { get; set; }

    public int CountNotTaken { get; set; }

    public int Time { get; set; }

    public int TimeInSeconds { get; set; }

    public int TimeInHours { get; set; }

}

public class ReinforcementInfo
{
    public int ReinforcementCardsPerDay { get; set; }

    public DateTime ActivationDateCards { get; set; }

    public Sm2FlashcardIntervalSettings FlashcardIntervalSettings { get; set; }

    public int RepetitionFrequencyCards { get; set; }

    public int ReinforcementQuestionsPerDay { get; set; }

    public DateTime ActivationDateQuestions { get; set; }

    public int RepetitionFrequencyQuestions { get; set; }

}

/// <summary>
/// Four plain int settings; this class neither checks their range nor relates them to one another.
/// </summary>
public class Sm2FlashcardIntervalSettings
{
    public int NewCardInterval20 { get; set; }

    public int NewCardInterval40 { get; set; }

    public int NewCardInterval60 { get; set; }

    public int NewCardInterval80 { get; set; }

}

public class StudyPlanCustomization
{
    public int Id { get; set; }

    public int GroupId { get; set; }

    public int SubspecialtyId { get; set; }

    public string SubspecialtyName { get; set; }

    public int TopicsCount { get; set; }

    public int DaysCount { get; set; }

    /// <summary>
    /// Stored as strings, unlike the DateTime dates elsewhere in this file, so their format is left
    /// to the code that writes and parses them.
    /// </summary>
    public string StartDate { get; set; }

    public string EndDate { get; set; }

    public int UserId { get; set; }

    public int OrderNum { get; set; }

    public bool Active { get; set; }

    /// <summary>
    /// The nullable ints below mean the value may be absent, while WeekNumberInSubspecialty beside
    /// them always carries a value.
    /// </summary>
    public int? Day { get; set; }

    public int? SpecIndex { get; set; }

    public int? StudyPlanId { get; set; }

    public int? WeekNumber { get; set; }

    public int WeekNumberInSubspecialty { get; set; }

    public int? ModuleNumber { get; set; }

    public int? ChapterNumber { get; set; }

    public int? DailyFocusNumber { get; set; }

    public string ModuleColorCode { get; set; }

}

public class StudyPlanGroupBrief
{
    public int StudyPlanId { get; set; }

    public string StudyPlanTitle { get; set; }

    public string StudyPlanShortTitle { get; set; }

    public int StudyPlanSubTypeId { get; set; }

    public int StudyPlanGroupId { get; set; }

    public string StudyPlanGroupLogo { get; set; }

    public string StudyPlanGroupThumbnail { get; set; }

}

/// <summary>
/// A topic card holding progress figures and question counts as plain ints, with no range enforced
/// here.
/// </summary>
public class TopicCard
{
    public int TopicId { get; set; }

    public string Title { get; set; }

    public int TopicProgress { get; set; }

    public int QuestionProgressFirst { get; set; }

    public int QuestionProgressSecond { get; set; }

    public int QuestionsCount { get; set; }

    public int TopicFreeAndVcTestQuestionsCount { get; set; }
}
