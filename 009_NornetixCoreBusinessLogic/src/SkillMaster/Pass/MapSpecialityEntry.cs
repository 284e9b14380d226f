/*
 * Speciality entry extended with average level and progress figures for the progress map.
 */
namespace Nornetix.Core.BusinessLogic.SkillMaster.Pass
{
	public class MapSpecialityEntry : SkillMaster.MapSpecialityEntry, IAverageUserProgress
	{

		public decimal AverageLevel { get; set; }
		public int SmProgress { get; set; }
		public int TaskProgress { get; set; }
	}
}
