/*
 * Execution types numbered from 1: daily or calendar.
 */
namespace Nornetix.Core.Data.StudyPlans
{
	public enum ExecutionType
	{
		Daily = 1,
		Calendar = 2,
	}
}
