/*
 * One logged case: topic, group, location, faculty member, date, record number, patient age and
 * CPT codes.
 */
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.CptCodes;
using Nornetix.Core.Data.Users;

namespace Nornetix.Core.Data.CaseLogs;

public class CaseLog
{
	public int Id { get; set; }
	public int TopicId { get; set; }
	public int PassGroupId { get; set; }
	public int GroupLocationId { get; set; }
	public int FacultyUserId { get; set; }
	public DateTime Date { get; set; }
	public string MedicalRecordNumber { get; set; }
	public int Age { get; set; }
	/// <summary>
	/// Kept beside FacultyUserId; nothing here keeps the two in agreement.
	/// </summary>
	public UserInfo FacultyMember { get; set; }
	public ObjectLink Location { get; set; }
	public IEnumerable<CptCode> CptCodes { get; set; }
}
