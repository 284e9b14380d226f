/*
 * Settable per-user figures: a decimal Level plus the integer SmProgress and TaskProgress.
 */
namespace Nornetix.Core.BusinessLogic.SkillMaster
{
    public interface IUserProgress
    {
        decimal Level { get; set; }
        int SmProgress { get; set; }
        int TaskProgress { get; set; }
    }
}
