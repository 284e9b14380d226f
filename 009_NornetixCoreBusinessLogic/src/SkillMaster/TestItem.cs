/*
 * A test attached to a skill, with its code and title.
 */
namespace Nornetix.Core.BusinessLogic.SkillMaster
{
	public class TestItem
	{
		public string TestCode { get; set; }
		public string Title { get; set; }
	}
}
