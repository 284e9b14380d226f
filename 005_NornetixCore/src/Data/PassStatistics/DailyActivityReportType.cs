/*
 * Daily activity report kinds numbered 0 to 14. Values 0 through 7 share names and numbers with
 * ActivityByResidentReportType, so a numeric cast between the two enums keeps its meaning only up
 * to 7; for example, 8 becomes Time.
 */
namespace Nornetix.Core.Data.PassStatistics
{
    public enum DailyActivityReportType
    {
        Knowledge = 0,
        Mse = 1,
        Eval = 2,
        Combined = 3,
        Notifications = 4,
        CptCode = 5,
        Procedure = 6,
        SelfMastery = 7,
        PointSystem = 8,
        AverageActivitySummary = 9,
        AverageActivityTimeValue = 10,
        AverageActivityByUser = 11,
        AverageActivityByUserGroupLevel = 12,
        AverageActivityByPass = 13,
        AverageActivityByDay = 14,
    }
}
