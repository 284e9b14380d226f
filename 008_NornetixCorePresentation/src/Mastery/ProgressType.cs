/*
 * Kinds of content and activity that a progress figure can refer to.
 */
namespace Nornetix.Core.Presentation.Mastery
{
    public enum ProgressType
    {
        Topics,
        Questions,
        Articles,
        Videos,
        Cases,
        Tasks,
        Self,
        Faculty,
        Cards
    }
}
