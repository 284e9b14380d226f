/*
 * Settable averaged figures: a decimal AverageLevel plus the integer SmProgress and TaskProgress.
 */
namespace Nornetix.Core.BusinessLogic.SkillMaster
{
    public interface IAverageUserProgress
	{
		decimal AverageLevel{ get; set; }
		int SmProgress{ get; set; }
		int TaskProgress{ get; set; }
	}
}
