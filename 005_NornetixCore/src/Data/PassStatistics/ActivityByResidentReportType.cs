/*
 * Per-resident report kinds numbered 0 to 8. Values 0 to 7 match DailyActivityReportType by name
 * and number, but 8 is Time here and PointSystem there.
 */
namespace Nornetix.Core.Data.PassStatistics
{
    public enum ActivityByResidentReportType
    {
        Knowledge = 0,
        Mse = 1,
        Eval = 2,
        Combined = 3,
        Notifications = 4,
        CptCode = 5,
        Procedure = 6,
        SelfMastery = 7,
        Time = 8
    }
}
