/*
 * Reads a question's response history and treats entry 0 of History as the latest response. The
 * last-response checks consider every entry, while the last-take and streak helpers skip review
 * responses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Nornetix.Core.Data.Qbank;

namespace Nornetix.Core.Presentation.QBank.Questions;

public static class UserResponseSummaryExtensions
{
    /// <summary>
    /// Counts back from at, or from the latest response when at is null. It keeps non-review
    /// responses while they are correct and no older than the window. For example, with a 7-day
    /// window and the latest response on the 10th, correct answers from the 10th back to the 3rd
    /// are returned, stopping at the first incorrect one. This relies on History being ordered
    /// newest first.
    /// </summary>
    public static IEnumerable<UserResponseHistoryRecord> EnumerateCorrectResponsesInRow(this UserResponseSummary summary, TimeSpan window, DateTimeOffset? at = null)
    {
        if (summary.History == null || summary.History.Count == 0)
        {
            return Array.Empty<UserResponseHistoryRecord>();
        }
        var windowStart = at ?? summary.History[0].Date;
        var windowEnd = windowStart - window;
        return summary.History
            .Where(r => r.Date <= windowStart)
            .Where(r =>
            {
                // Ignore review
                return !r.IsReview;
            })
            .TakeWhile(r => r.IsCorrect && r.Date >= windowEnd);
    }

    public static bool HasResponses(this UserResponseSummary summary) => summary.History?.Count > 0;

    public static bool LastResponseIsCorrect(this UserResponseSummary summary)
    {
        AssertResponseMade(summary);

        return summary.History[0].IsCorrect;
    }

    public static bool LastResponseIsReview(this UserResponseSummary summary)
    {
        AssertResponseMade(summary);

        return summary.History[0].IsReview;
    }

    public static bool IsLastTakeCorrect(this UserResponseSummary summary)
    {
        if (summary.IsLastTakeCorrectIfAny() is not bool value)
        {
            throw new InvalidOperationException("No take made.");
        }

        return value;
    }

    /// <summary>
    /// Gives null when History is null, empty, or holds only reviews.
    /// </summary>
    public static bool? IsLastTakeCorrectIfAny(this UserResponseSummary summary) =>
        summary.History?.FirstOrDefault(r => !r.IsReview) is { } tryValue ? tryValue.IsCorrect : null;

    private static void AssertResponseMade(this UserResponseSummary summary)
    {
        if ((summary.History?.Count ?? 0) < 1)
        {
            throw new InvalidOperationException("No response made.");
        }
    }
}
