/*
 * The grade scale has None (-1) below TryAgain (0), then Good and Excellent.
 */
namespace Nornetix.Core.BusinessLogic.SkillMaster.Evaluation
{
	public enum GradeValue
	{
        None = -1,
		TryAgain = 0,
		Good = 3,
		Excellent = 5
	}
}
