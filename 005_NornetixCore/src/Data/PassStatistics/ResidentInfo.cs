/*
 * Base record for resident details that the daily-reading and individual-report records extend;
 * Tcl is nullable, so it may be absent.
 */
namespace Nornetix.Core.Data.PassStatistics;

public record ResidentInfo
{
    public int ResidentId { get; set; }
    public string Avatar { get; set; }
    public string Name { get; set; }
    public double? Tcl { get; set; }
    public string Focus { get; set; }
}
