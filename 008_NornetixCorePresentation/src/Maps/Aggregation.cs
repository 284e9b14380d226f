/*
 * Collects progress values from many items and reports per-field averages for a chapter summary.
 * Each progress field has its own ValueAggregation that skips null values, while task counts are
 * plain sums.
 */
using System;

namespace Nornetix.Core.Presentation.Maps;

internal class Aggregation
{
    public void Add(Presentation.PassPeak.MedicalKnowledge knowledge)
    {
        _topicsProgressAggregation.Add(knowledge.TopicsProgress);
        _questionsProgressAggregation.Add(knowledge.QuestionsProgress);
        _evidenceProgressAggregation.Add(knowledge.EvidenceProgress);
        _casesProgressAggregation.Add(knowledge.CasesProgress);
        _videosProgressAggregation.Add(knowledge.VideosProgress);
    }

    public void Add(Presentation.PassPeak.PatientCare patientCare)
    {
        _selfProgressAggregation.Add(patientCare.SelfProgress);
        _achievedLevelAggregation.Add(patientCare.AchievedLevel);
        // Task counts are summed, not averaged, so a chapter reports total completed out of total
        // tasks.
        _tasksCompleted += patientCare.TasksCompleted;
        _tasksTotal += patientCare.TasksTotal;
    }

    /// <summary>
    /// Each progress property averages on its own, so a field that no item reports stays null even
    /// when other fields have values.
    /// </summary>
    public int? TopicsProgress => _topicsProgressAggregation.Average();
    public int? QuestionsProgress => _questionsProgressAggregation.Average();
    public int? EvidenceProgress => _evidenceProgressAggregation.Average();
    public int? CasesProgress => _casesProgressAggregation.Average();
    public int? VideosProgress => _videosProgressAggregation.Average();

    public int TasksCompleted => _tasksCompleted;
    public int TasksTotal => _tasksTotal;


    public int? SelfProgress => _selfProgressAggregation.Average();
    /// <summary>
    /// Averaged without rounding, so fractional achieved levels such as 2.4 and 2.7 give 2.55, not
    /// 3.
    /// </summary>
    public float? AchievedLevel => _achievedLevelAggregation.Count > 0 ? (float?)(_achievedLevelAggregation.Total / _achievedLevelAggregation.Count) : null;

    private ValueAggregation _topicsProgressAggregation;
    private ValueAggregation _questionsProgressAggregation;
    private ValueAggregation _evidenceProgressAggregation;
    private ValueAggregation _casesProgressAggregation;
    private ValueAggregation _videosProgressAggregation;

    private ValueAggregation _selfProgressAggregation;
    private ValueAggregation _achievedLevelAggregation;

    private int _tasksCompleted;
    private int _tasksTotal;

    /// <summary>
    /// A mutable struct held in non-readonly fields, so Add changes the field in place; a default
    /// instance has Total 0 and Count 0.
    /// </summary>
    private struct ValueAggregation
    {
        public float Total { get; private set; }
        public int Count { get; private set; }

        public void Add(float? value)
        {
            if (value != null)
            {
                Total += value.Value;
                Count += 1;
            }
        }

        /// <summary>
        /// Returns null when no non-null value was added. Example: 40, null, 45 gives Total 85 and
        /// Count 2, so 42.5 rounds away from zero to 43.
        /// </summary>
        public int? Average() => Count > 0 ? (int)Math.Round(1.0 * Total / Count, MidpointRounding.AwayFromZero) : null;
    }

}
