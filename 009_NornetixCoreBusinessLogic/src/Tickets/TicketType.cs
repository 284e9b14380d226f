/*
 * SkillEvaluation starts at 1, so MonthlyEvaluation is 2 and no member equals 0.
 */
namespace Nornetix.Core.BusinessLogic.Tickets
{
	public enum TicketType
	{
		SkillEvaluation = 1,
		MonthlyEvaluation,
	}
}
