/*
 * One procedure in a patient case, with an optional id, description, date and technique id.
 */
namespace Nornetix.Core.Data.Cases.PostNewCase;

public record CaseProcedure
{
    public CaseProcedure()
    {
        
    }
    public int? Id { get; set; }
    
    public string? Description { get; set; }
    
    public DateTime? ProcedureDate { get; set; }
    
    public int? TechniqueId { get; set; }
    
    /// <summary>
    /// Copies this procedure with a fixed description and the current local time as its date, while
    /// Id and TechniqueId carry over.
    /// </summary>
    public CaseProcedure WithPredefinedData() => this with
    {
        Description = "des",
        ProcedureDate = DateTime.Now
    };
}
