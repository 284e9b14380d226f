/*
 * A chapter adds an Expanded flag to the averaged level and progress values it inherits.
 */
namespace Nornetix.Core.BusinessLogic.SkillMaster.Pass
{
    public interface IChapter : IAverageUserProgress
    {
        bool Expanded { get; set; }
    }
}
