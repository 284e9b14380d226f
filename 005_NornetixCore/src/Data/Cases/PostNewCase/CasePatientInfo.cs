/*
 * Describes a case's patient: identifiers, demographics, clinical history text and a list of
 * procedures, exchanged as JSON through Newtonsoft.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Nornetix.Core.Data.Cases.PostNewCase;

public record CasePatientInfo
{
    /// <summary>
    /// Newtonsoft calls this constructor, so Procedures is an empty list rather than null when the
    /// JSON omits it.
    /// </summary>
    [JsonConstructor]
    public CasePatientInfo()
    {
        Procedures = [];
    }
    public int? Id { get; set; }
    
    public string? Guid { get; set; }
    
    public string? Diagnosis { get; set; }
    
    [JsonConverter(typeof(StringEnumConverter))]
    public Gender Gender { get; set; }
    
    public int Age { get; set; }
    
    public string? PatientId { get; set; }
    
    public string? ChiefComplaint { get; set; }
    
    public string? HistoryOfPresentedIllness { get; set; }
    
    public string? PastMedicalHistory { get; set; }
    
    public string? PhysicalExam { get; set; }
    
    public List<CaseProcedure>? Procedures { get; set; }
    
    public DateTime? DateOfBirthday { get; set; }
    
    /// <summary>
    /// Returns a copy with fixed values for the listed fields. Guid, DateOfBirthday and Procedures
    /// carry over, and the copy shares the same list instance. Omitting id sets Id to null.
    /// </summary>
    public CasePatientInfo WithPredefinedData(int? id = null) => this with
    {
        Id = id,
        Diagnosis = "PollsTests",
        Age = 39,
        Gender = Gender.Male,
        PatientId = "id",
        ChiefComplaint = "c",
        HistoryOfPresentedIllness = "history",
        PastMedicalHistory = "past",
        PhysicalExam = "exam",
    };
}
