/*
 * Identifies a map speciality by id and display name.
 */
namespace Nornetix.Core.BusinessLogic.SkillMaster
{
	public class MapSpecialityEntry
	{
		public string Id { get; set; }
		public string Name { get; set; }
	}
}
