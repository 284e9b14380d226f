/*
 * Formats a record as its month/day/year date, Correct or Incorrect, and a "(review)" suffix when
 * flagged.
 */
using Nornetix.Core.Data.Qbank;

namespace Nornetix.Core.Presentation.QBank.Questions;

public static class UserResponseHistoryRecordExtensions
{
    public static string Text(this UserResponseHistoryRecord record) => 
        $"{record.Date:MM/dd/yyyy} {(record.IsCorrect ? "Correct" : "Incorrect")}{(record.IsReview ? " (review)" : null)}";
}
